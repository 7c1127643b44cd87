/*
 * Requests a quest refresh; the constructor sets the command and the session parameter from the
 * injected settings.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.quests
{
	public class CallQuestsRefresh : CallBase
	{
		public class Factory : CallCreator<CallQuestsRefresh> { }

		[Inject(Id = "localplayer")]
		public UserModel player;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		[Inject]
		public CallQuestsRefresh(CoreServerSettings settings)
		{
			command = "/Quests/Refresh";

			AddParameter("session", settings.session);
		}
	}
}
