/*
 * Call that ends a running chest timer early; after success it notifies EventGachaCallSuccessful
 * subscribers with the prizes.
 */
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
	public class CallFinishOpenInstantly : CallChestsBase
	{
		public class Factory : CallCreator<CallFinishOpenInstantly> { }

		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;

		/// <summary>
		/// Read by ChestSystem's success handler and handed to its callback, and also sent in the
		/// bus event.
		/// </summary>
		public GachaPrizesModel[] prizes;

		[Inject]
		public CallFinishOpenInstantly(CoreServerSettings settings)
		{
			command = "/ChestsService/FinishOpenInstantly";

			AddParameter("session", settings.session);
		}

		protected override void OnTerminatedOk()
		{
			_messageBus.Notify(new EventGachaCallSuccessful(prizes));

			base.OnTerminatedOk();
		}
	}
}
