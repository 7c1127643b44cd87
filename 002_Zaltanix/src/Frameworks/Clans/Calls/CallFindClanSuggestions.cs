using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Calls
{
    public class CallFindClanSuggestions : CallBase
    {
        public class Factory : CallCreator<CallFindClanSuggestions> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string[] clanIds;

        [Inject]
        public CallFindClanSuggestions(CoreServerSettings settings)
        {
            command = "/Clans/FindSuggestions";

            AddParameter("session", settings.session);
        }
    }
}
