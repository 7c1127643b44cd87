using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallRemove : CallBase
    {
        public class Factory : CallCreator<CallRemove> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string[] FriendsNicks { set { AddParameter("nicks", value); } }

        [Inject]
        public CallRemove(CoreServerSettings settings)
        {
            command = "/Friends/Remove";

            AddParameter("session", settings.session);
        }
    }
}
