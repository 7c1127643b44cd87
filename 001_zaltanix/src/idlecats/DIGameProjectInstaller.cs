/*
 * Registers the project-wide services with the Zenject container. One GameDynamicModel, created
 * with this installer, is shared under the "localplayer" id as both the concrete class and
 * IGameDynamicModel, and its statistics warehouse is exposed under two types. Bindings without an
 * id and without a scope are transient, so they build a fresh object on each resolve, and the
 * factory creates further models on demand.
 */
using Zaltanix.Frameworks.Statistics;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.idlecats
{
    public class DIGameProjectInstaller : MonoInstaller
    {
        /// <summary>
        /// Assigned in the inspector and bound as given.
        /// </summary>
        public SaveSystem saveSystem;
        private GameDynamicModel _gameDynamicModel = new GameDynamicModel();

        public override void InstallBindings()
        {
            Container.Bind<IGameStaticModel>().To<GameStaticModel>().AsSingle();
            // Zenject shares AsSingle per concrete type, so both bindings yield one
            // GameStaticModel.
            Container.Bind<GameStaticModel>().AsSingle();

            Container.Bind<GameDynamicModel>().WithId("localplayer").FromInstance(_gameDynamicModel).AsCached();
            // Transient with no id: each resolve without "localplayer" builds a new model.
            Container.Bind<GameDynamicModel>();
            Container.BindFactory<GameDynamicModel,GameDynamicModel.Factory>();
            Container.Bind<IGameDynamicModel>().WithId("localplayer").FromInstance(_gameDynamicModel).AsCached();
            Container.Bind<IGameDynamicModel>().To<GameDynamicModel>();

            // Read once at install time from the shared model.
            Container.Bind<IWarehouse<Statistic>>().FromInstance(_gameDynamicModel.statisticsWarehouse).AsCached();
            
            Container.Bind<Zaltanix.Game.Warehouses.StatisticsWarehouse>().FromInstance(_gameDynamicModel.statisticsWarehouse).AsCached();
            
            Container.Bind<SaveSystem>().FromInstance(saveSystem).AsSingle();
            
            Container.Bind<MusicSystem>().AsSingle();
            
            Container.Bind<CallSaveData>();
            Container.Bind<CallLoadData>();
        }
    }
}
