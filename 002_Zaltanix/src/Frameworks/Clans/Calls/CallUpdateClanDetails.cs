using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallUpdateClanDetails : CallBase
    {
        public class Factory : CallCreator<CallUpdateClanDetails> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string Description { set { AddParameter("description", value); } }

        [JsonIgnore]
        public Dictionary<string, string> Visuals { set { AddParameter("visuals", value); } }

        [Inject]
        public CallUpdateClanDetails(CoreServerSettings settings)
        {
            command = "/Clans/UpdateDetails";

            AddParameter("session", settings.session);
        }
    }
}
