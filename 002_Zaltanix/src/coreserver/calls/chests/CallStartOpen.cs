/*
 * Starts a chest timer on the server; it has no prizes field and publishes no event.
 */
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
	public class CallStartOpen : CallChestsBase
	{
		public class Factory : CallCreator<CallStartOpen> { }

		[Inject]
		public CallStartOpen(CoreServerSettings settings)
		{
			command = "/ChestsService/StartOpen";

			AddParameter("session", settings.session);
		}
	}
}
