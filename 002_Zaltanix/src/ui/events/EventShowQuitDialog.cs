using Zaltanix.Messaging;

namespace zaltanix.ui.events
{
	// Asks for the quit dialog (sent by the native back button when no menu goes back elsewhere).
	public class EventShowQuitDialog : IMessageBusEvent
	{
	}
}
