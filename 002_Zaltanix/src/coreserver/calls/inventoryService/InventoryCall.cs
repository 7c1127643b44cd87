/*
 * Shared base for the inventory calls: it provides the injected server settings plus the source
 * inventory and time parameters.
 */
using zaltanix.corebase;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inventoryService
{
	public class InventoryCall : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		public string inventoryId;
		public string message = string.Empty;

		public string SourceInventoryId { set { AddParameter("dynamicInventoryId", value); } }

		/// <summary>
		/// The key is lowercase "time", unlike the "Time" key used by the item calls.
		/// </summary>
		[JsonIgnore]
		public int Time { set { AddParameter("time", value.ToString()); } }

		public InventoryCall()
		{
		}
	}
}
