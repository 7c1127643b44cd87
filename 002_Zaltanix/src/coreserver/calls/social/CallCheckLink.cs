using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.social
{
    public class CallCheckLink : CallBase
    {
        public class Factory : CallCreator<CallCheckLink> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string id { set { AddParameter("id", value); } }

        [Inject]
        public CallCheckLink(CoreServerSettings settings)
        {
            command = "/Social/CheckLink";

            AddParameter("session", settings.session);
        }
    }
}
