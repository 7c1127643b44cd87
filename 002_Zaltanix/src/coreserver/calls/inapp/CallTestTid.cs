using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallTestTid : CallBase
    {
        public class Factory : CallCreator<CallTestTid> { }

        public bool v;

        [JsonIgnore]
        public string tid { set { AddParameter("tid", value); } }

        [Inject]
        public CallTestTid(CoreServerSettings settings)
        {
            command = "/InApp/TestTid";

            AddParameter("session", settings.session);
        }
    }
}
