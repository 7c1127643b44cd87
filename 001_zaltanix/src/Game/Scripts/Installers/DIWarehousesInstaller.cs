/*
 * Registers the game's warehouses. Eight pairs follow the same two-line pattern. An IWarehouse of
 * some entity is forwarded with FromResolve to a concrete warehouse. That concrete warehouse is
 * bound AsSingle and NonLazy. Whether code injects the interface or the class, it gets the one
 * warehouse object, built when the container starts.
 */
using zaltanix.corebase;
using Zaltanix.Assets.Game.Scripts.Warehouses;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.core.model.character;
using zaltanix.kernel;
using Zaltanix.Core.Game.Base.Model.Progress;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Game.Scripts.Installers
{
    public class DIWarehousesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // FromResolve looks up the BuildingWarehouse binding below instead of constructing a
            // second warehouse. The same pair shape repeats for each entity type.
            Container.Bind<IWarehouse<zaltanix.buildings.Building>>().To<zaltanix.buildings.BuildingWarehouse>().FromResolve();

            // NonLazy builds the warehouse eagerly, so it exists before any consumer asks for it.
            Container.Bind<zaltanix.buildings.BuildingWarehouse>().AsSingle().NonLazy();
            
            Container.Bind<IWarehouse<Character>>().To<CharacterWarehouse>().FromResolve();
            Container.Bind<CharacterWarehouse>().AsSingle().NonLazy();

            Container.Bind<IWarehouse<Inventory>>().To<InventoryWarehouse>().FromResolve();
            Container.Bind<InventoryWarehouse>().AsSingle().NonLazy();

            Container.Bind<IWarehouse<Item>>().To<ItemWarehouse>().FromResolve();
            Container.Bind<ItemWarehouse>().AsSingle().NonLazy();

            Container.Bind<IWarehouse<Player>>().To<PlayerWarehouse>().FromResolve();
            Container.Bind<PlayerWarehouse>().AsSingle().NonLazy();

            // Progress uses the ProgressWarehouse from the game namespace, named in full to pick
            // it out among the imported namespaces.
            Container.Bind<IWarehouse<Progress>>().To<Zaltanix.Game.Warehouses.ProgressWarehouse>().FromResolve();
            Container.Bind<Zaltanix.Game.Warehouses.ProgressWarehouse>().AsSingle().NonLazy();
            
            Container.Bind<IWarehouse<Zaltanix.Core.Game.Arenas.Arena>>().To<ArenasWarehouse>().FromResolve();
            Container.Bind<ArenasWarehouse>().AsSingle().NonLazy();

            // Chests follow the same pattern, so IWarehouse of ChestModel and ChestWarehouse share
            // one instance.
            Container.Bind<IWarehouse<ChestModel>>().To<ChestWarehouse>().FromResolve();
            Container.Bind<ChestWarehouse>().AsSingle().NonLazy();
        }
    }
}
