using Zaltanix.Frameworks.Clans.Model;
using zaltanix.corebase;

namespace Zaltanix.Game.Scripts.Warehouses
{
	public class ClansWarehouse : DataWarehouse<IClan>
	{
	}
}
