using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserUpdateToken : CallBase
    {
        public class Factory : CallCreator<CallUserUpdateToken> { }

        [JsonIgnore]
        public string language { set { AddParameter("language", value); } }

        [JsonIgnore]
        public string token { set { AddParameter("token", value); } }

        [Inject]
        public CallUserUpdateToken(CoreServerSettings settings)
        {
            command = "/User/UpdateToken";

            AddParameter("session", settings.session);
        }
    }
}
