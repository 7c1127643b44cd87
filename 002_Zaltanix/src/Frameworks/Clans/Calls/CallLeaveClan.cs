using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallLeaveClan : CallBase
    {
        public class Factory : CallCreator<CallLeaveClan> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string ClanId { set { AddParameter("clan_id", value); } }

        [Inject]
        public CallLeaveClan(CoreServerSettings settings)
        {
            command = "/Clans/Leave";

            AddParameter("session", settings.session);
        }
    }
}
