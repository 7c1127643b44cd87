/*
 * Holds Item models; resolution links nothing and always succeeds.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class ItemWarehouse : DataWarehouse<Item>
	{

        protected override bool ResolveReferences(Item model)
        {
            return true;
        }
    }
}
