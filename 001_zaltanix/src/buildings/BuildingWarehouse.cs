using zaltanix.buildings;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Resources;
using Newtonsoft.Json;
using Zenject;
using Zaltanix.Core.Game.Base.Model.Events;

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
