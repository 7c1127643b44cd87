/*
 * Request for "/InventoryService/Swap" between two slots; unlike CallMove it names no target
 * inventory.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using Zenject;

namespace zaltanix.coreserver.calls.inventoryService
{
	public class CallSwap : InventoryCall
	{
		/**
        *	Sent model parameters
        */
		public CallSwap()
		{
		}

		public string SoruceSlotID
		{
			set { AddParameter("sourceSlotId", value); }
		}

		public string TargetSlotID
		{
			set { AddParameter("targetSlotId", value); }
		}

		/// <summary>
		/// Setup at injection time: command and session are set once dependencies exist, before
		/// callers assign slot ids.
		/// </summary>
		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/InventoryService/Swap";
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
