/*
 * Holds Building models; resolution links nothing and always reports success.
 */
using zaltanix.buildings;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.buildings
{
    public class BuildingWarehouse : DataWarehouse<Building>
	{
        protected override bool ResolveReferences(Building model)
        {
            return true;
        }
    }
}
