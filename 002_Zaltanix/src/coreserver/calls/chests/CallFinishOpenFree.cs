/*
 * Same pattern as the paid finish call but aimed at the free chests service, publishing prizes
 * after success.
 */
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
	public class CallFinishOpenFree : CallChestsBase
	{
		public class Factory : CallCreator<CallFinishOpenFree> { }

		/// <summary>
		/// Field injection happens after the constructor, so _messageBus is used only in
		/// OnTerminatedOk and never during construction.
		/// </summary>
		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;

		public GachaPrizesModel[] prizes;

		[Inject]
		public CallFinishOpenFree(CoreServerSettings settings)
		{
			command = "/FreeChestsService/FinishOpen";

			AddParameter("session", settings.session);
		}

		protected override void OnTerminatedOk()
		{
			_messageBus.Notify(new EventGachaCallSuccessful(prizes));

			base.OnTerminatedOk();
		}
	}
}
