using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallCreateClan : CallBase
    {
        public class Factory : CallCreator<CallCreateClan> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string ClanId { set { AddParameter("clan_id", value); } }

        [JsonIgnore]
        public string ClanName { set { AddParameter("name", value); } }

        [JsonIgnore]
        public string ClanDescription { set { AddParameter("description", value); } }

        [JsonIgnore]
        public IDictionary<string, string> ClanVisuals { set { AddParameter("visuals", value); } }

        [Inject]
        public CallCreateClan(CoreServerSettings settings)
        {
            command = "/Clans/Create";

            AddParameter("session", settings.session);
        }
    }
}
