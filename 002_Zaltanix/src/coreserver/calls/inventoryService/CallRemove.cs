/*
 * Request for "/InventoryService/Remove" that names the item by dynamicItemId and sends the
 * quantity as text.
 */
using zaltanix.corebase;
using Zenject;

namespace zaltanix.coreserver.calls.inventoryService
{
	public class CallRemove : InventoryCall
	{
		/**
        *	Sent model parameters
        */
		public CallRemove()
		{
		}

		public int Quantity
		{
			set { AddParameter("quantity", value.ToString()); }
		}

		public string ItemId
		{
			set { AddParameter("dynamicItemId", value); }
		}

		/// <summary>
		/// Runs after InventoryCall's fields are injected, which is why serverSettings.session is
		/// available here.
		/// </summary>
		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/InventoryService/Remove";
		}

		protected override void OnTerminatedOk()
		{
			base.OnTerminatedOk();
		}

		protected override void OnTerminatedFail()
		{
			base.OnTerminatedFail();
		}
	}
}
