using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallEcho : CallBase
    {
        public class Factory : CallCreator<CallEcho> { }

        public string echo;

        [JsonIgnore]
        public string voice { set { AddParameter("voice", value); } }

        [Inject]
        public CallEcho(CoreServerSettings settings)
        {
            command = "/Echo/Echo";

            AddParameter("session", settings.session);
        }
    }
}
