/*
 * Stores Arena models in a DataWarehouse with no overrides of its own.
 */
using Zaltanix.Core.Game.Arenas;
using zaltanix.corebase;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
	public class ArenasWarehouse : DataWarehouse<Arena>
	{
	}
}
