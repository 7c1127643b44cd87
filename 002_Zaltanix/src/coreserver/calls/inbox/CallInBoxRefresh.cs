/*
 * Asks the server to refresh the inbox; this class sets no per-call parameter beyond the session.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inbox
{
	public class CallInBoxRefresh : CallBase
	{
		public class Factory : CallCreator<CallInBoxRefresh> { }

		[Inject(Id = "localplayer")]
		public UserModel player;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		[Inject]
		public CallInBoxRefresh(CoreServerSettings settings)
		{
			command = "/InBox/Refresh";

			AddParameter("session", settings.session);
		}
	}
}
