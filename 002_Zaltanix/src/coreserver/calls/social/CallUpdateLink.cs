using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.social
{
    public class CallUpdateLink : CallBase
    {
        public class Factory : CallCreator<CallUpdateLink> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string idUser { set { AddParameter("id_user", value); } }

        [JsonIgnore]
        public string id { set { AddParameter("id", value); } }

        [JsonIgnore]
        public string socialNetwork { set { AddParameter("social_network", value); } }

        [Inject]
        public CallUpdateLink(CoreServerSettings settings)
        {
            command = "/Social/UpdateLink";

            AddParameter("session", settings.session);
        }
    }
}
