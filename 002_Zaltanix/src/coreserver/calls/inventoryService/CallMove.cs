/*
 * Request for "/InventoryService/Move" that names a source slot, a target inventory and a target
 * slot; the command and session are set in the injection method.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using Zenject;

namespace zaltanix.coreserver.calls.inventoryService
{
	public class CallMove : InventoryCall
	{
		/**
        *	Sent model parameters
        */

		public CallMove()
		{
		}

		/// <summary>
		/// Sent under the key "sourceSlotId" despite the property's spelling.
		/// </summary>
		public string SoruceSlotID
		{
			set { AddParameter("sourceSlotId", value); }
		}

		public string TargetInventoryId
		{
			set { AddParameter("targetInventoryId", value); }
		}

		public string TargetSlotID
		{
			set { AddParameter("targetSlotId", value); }
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/InventoryService/Move";
		}

		/// <summary>
		/// Both overrides only defer to the base class.
		/// </summary>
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
