using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallGetClanInfo : CallBase
    {
        public class Factory : CallCreator<CallGetClanInfo> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string ClanId { set { AddParameter("clan_id", value); } }

        [Inject]
        public CallGetClanInfo(CoreServerSettings settings)
        {
            command = "/Clans/GetInfo";

            AddParameter("session", settings.session);
        }
    }
}
