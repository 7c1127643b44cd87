/*
 * Deletes one inbox message; besides the session, the request carries the message_id set through
 * MessageId.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.inbox
{
	public class CallInBoxDelete : CallBase
	{
		public class Factory : CallCreator<CallInBoxDelete> { }

		[Inject(Id = "localplayer")]
		public UserModel player;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		/// <summary>
		/// Setter only; the id cannot be read back from the call.
		/// </summary>
		public string MessageId { set { AddParameter("message_id", value); } }

		[Inject]
		public CallInBoxDelete(CoreServerSettings settings)
		{
			command = "/InBox/Delete";
			AddParameter("session", settings.session);
		}
	}
}
