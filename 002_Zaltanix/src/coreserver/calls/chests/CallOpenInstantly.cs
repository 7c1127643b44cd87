/*
 * Opens a chest on the server without a timer and broadcasts the resulting prizes once the call
 * succeeds.
 */
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
	public class CallOpenInstantly : CallChestsBase
	{
		public class Factory : CallCreator<CallOpenInstantly> { }

		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;

		public GachaPrizesModel[] prizes;

		/// <summary>
		/// The session comes from constructor-injected settings, so it is added before any caller
		/// sets Id or Time.
		/// </summary>
		[Inject]
		public CallOpenInstantly(CoreServerSettings settings)
		{
			command = "/ChestsService/OpenInstantly";

			AddParameter("session", settings.session);
		}


		protected override void OnTerminatedOk()
		{
			_messageBus.Notify(new EventGachaCallSuccessful(prizes));

			base.OnTerminatedOk();
		}
	}
}
