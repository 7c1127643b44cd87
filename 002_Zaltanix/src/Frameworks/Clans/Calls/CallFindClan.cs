using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallFindClan : CallBase
    {
        public class Factory : CallCreator<CallFindClan> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string[] clanIds;

        [JsonIgnore]
        public string FuzzyName { set { AddParameter("name", value); } }

        [Inject]
        public CallFindClan(CoreServerSettings settings)
        {
            command = "/Clans/Find";

            AddParameter("session", settings.session);
        }
    }
}
