/*
 * Server call that finishes a chest timer; on success it publishes its prizes on the global
 * message bus.
 */
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
	public class CallFinishOpen : CallChestsBase
	{
		public class Factory : CallCreator<CallFinishOpen> { }

		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;

		public GachaPrizesModel[] prizes;

		[Inject]
		public CallFinishOpen(CoreServerSettings settings)
		{
			command = "/ChestsService/FinishOpen";

			AddParameter("session", settings.session);
		}

		/// <summary>
		/// The event goes out before base handling runs, carrying whatever prizes holds at that
		/// moment.
		/// </summary>
		protected override void OnTerminatedOk()
		{
			_messageBus.Notify(new EventGachaCallSuccessful(prizes));

			base.OnTerminatedOk();
		}
	}
}
