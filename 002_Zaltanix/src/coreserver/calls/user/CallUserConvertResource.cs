using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserConvertResource : CallBase
    {
        public class Factory : CallCreator<CallUserConvertResource> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string resource { set { AddParameter("resource", value); } }

        [JsonIgnore]
        public int amount { set { AddParameter<int>("amount", value); } }

        [Inject]
        public CallUserConvertResource(CoreServerSettings settings)
        {
            command = "/User/ConvertResource";

            AddParameter("session", settings.session);
        }
    }
}
