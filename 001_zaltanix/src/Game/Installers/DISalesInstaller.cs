using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Assets.Game.Scripts.Warehouses;
using Zaltanix.Map.Model;
using zaltanix.inapp;
using Zaltanix.Game.Scripts.Game.Inventories;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Sales.Inventories;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DISalesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<SalesSystem>().To<SalesSystem>().AsSingle();
            Container.BindAllInterfacesAndSelf<SalesWarehouse>().To<SalesWarehouse>().AsSingle();
            Container.BindFactory<ISale, SaleFactory>().To<Sale>();

            Container.BindAllInterfacesAndSelf<IncrementalSalesWarehouse>().To<IncrementalSalesWarehouse>().AsSingle();
            Container.BindFactory<IIncrementalSale, IncrementalSaleFactory>().To<IncrementalSale>();
        }

    }
}
