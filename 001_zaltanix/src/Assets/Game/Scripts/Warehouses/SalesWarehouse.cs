/*
 * Holds ISale models and links each sale to its in-app entry, looked up by InAppId in the injected
 * static game model.
 */
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;
using zaltanix.corebase;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
	public class SalesWarehouse : DataWarehouse<ISale>
	{
		[Inject] private IGameStaticModel _gameStaticModel;
        
        protected override bool ResolveReferences(ISale model)
        {
			// A sale without an InAppId passes as is; an id with no matching in-app entry returns
			// false and leaves InApp unset.
			if (!string.IsNullOrEmpty(model.InAppId))
			{
				var inApp = _gameStaticModel.GetInApp(model.InAppId);
				if (inApp == null)
				{
					return false;
				}
				model.InApp = inApp;
			}

			return true;
        }
    }
}
