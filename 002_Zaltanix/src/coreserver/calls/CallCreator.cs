using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallCreator<T> : Factory<T> where T : CallBase
    {
    }
}
