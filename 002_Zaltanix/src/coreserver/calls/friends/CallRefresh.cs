using zaltanix.corebase;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallRefresh : CallBase
    {
        public class Factory : CallCreator<CallRefresh> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [Inject]
        public CallRefresh(CoreServerSettings settings)
        {
            command = "/Friends/Refresh";

            AddParameter("session", settings.session);
        }
    }
}
