/*
 * Registers regular and incremental sales. SalesSystem and both warehouses are single instances
 * exposed under all their interfaces. Separate factories create Sale and IncrementalSale objects
 * on demand behind ISale and IIncrementalSale.
 */
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Assets.Game.Scripts.Warehouses;
using zaltanix.inapp;
using Zaltanix.Core.Game.Base.Warehouses;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DISalesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<SalesSystem>().To<SalesSystem>().AsSingle();
            Container.BindAllInterfacesAndSelf<SalesWarehouse>().To<SalesWarehouse>().AsSingle();
            // SaleFactory returns a new Sale typed as ISale on each Create.
            Container.BindFactory<ISale, SaleFactory>().To<Sale>();

            Container.BindAllInterfacesAndSelf<IncrementalSalesWarehouse>().To<IncrementalSalesWarehouse>().AsSingle();
            // Incremental sales have no system binding here, only their warehouse and factory.
            Container.BindFactory<IIncrementalSale, IncrementalSaleFactory>().To<IncrementalSale>();
        }

    }
}
