using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallKickPlayerFromClan : CallBase
    {
        public class Factory : CallCreator<CallKickPlayerFromClan> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string ClanId { set { AddParameter("clan_id", value); } }

        [JsonIgnore]
        public string MemberId { set { AddParameter("member_id", value); } }

        [Inject]
        public CallKickPlayerFromClan(CoreServerSettings settings)
        {
            command = "/Clans/Kick";

            AddParameter("session", settings.session);
        }
    }
}
