using zaltanix.corebase;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    // A login: the register call's parameters and reply, to /User/Login.
    public class CallUserLogin : CallUserRegister
    {
        [Inject]
        public CallUserLogin(GameSettings settings) : base(settings)
        {
            command = "/User/Login";
        }

        public new class Factory : CallCreator<CallUserLogin> { }
    }
}
