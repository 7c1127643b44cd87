using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallJoinClan : CallBase
    {
        public class Factory : CallCreator<CallJoinClan> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string ClanId { set { AddParameter("clan_id", value); } }

        [Inject]
        public CallJoinClan(CoreServerSettings settings)
        {
            command = "/Clans/Join";

            AddParameter("session", settings.session);
        }
    }
}
