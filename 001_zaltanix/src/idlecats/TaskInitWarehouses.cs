/*
 * Task that initialises the concrete dynamic model and subscribes it to refresh its warehouses on
 * every successful gacha call or refresh request. It then asks the sales system to refresh its
 * warehouses and completes synchronously.
 */
using zaltanix.inapp;
using zaltanix.coreserver.calls.gachas;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zenject;
using zaltanix.kernel;
using Zaltanix.Kernel;

namespace zaltanix.idlecats
{
    public class TaskInitWarehouses : Task
    {
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        [Inject] private ISalesSystem _salesSystem;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;

        protected override void DoStart()
        {
            ((GameDynamicModel)_gameDynamicModel).Init();
            
            _messageBus.Subscribe<EventGachaCallSuccessful>(RefreshMainWarehouse);
            _messageBus.Subscribe<EventRefreshWarehouses>(RefreshMainWarehouse);
            _salesSystem.RefreshWarehouses();
            Complete();
        }

        /// <summary>
        /// Ignores the event payload; both event types trigger the same full warehouse refresh.
        /// </summary>
        protected void RefreshMainWarehouse(Zaltanix.Messaging.IMessageBusEvent ev)
        {
            ((GameDynamicModel)_gameDynamicModel).RefreshWarehouses();
        }
    }
}
