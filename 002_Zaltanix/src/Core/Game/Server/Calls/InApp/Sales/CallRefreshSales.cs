using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    public class CallRefreshSales : CallBase
    {
        public class Factory : CallCreator<CallRefreshSales> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public bool noSales;

        [Inject]
        public CallRefreshSales(CoreServerSettings settings)
        {
            command = "/Sales/Refresh";

            AddParameter("session", settings.session);
        }
    }
}
