using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallInvite : CallBase
    {
        public class Factory : CallCreator<CallInvite> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string FullNick { set { AddParameter("nick", value); } }

        [Inject]
        public CallInvite(CoreServerSettings settings)
        {
            command = "/Friends/Invite";

            AddParameter("session", settings.session);
        }
    }
}
