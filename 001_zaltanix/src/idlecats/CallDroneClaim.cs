/*
 * Server request for /User/DroneClaim; its only parameter is the session, which OnInject adds
 * after Zenject fills serverSettings.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;
namespace zaltanix.idlecats
{
	public class CallDroneClaim : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;
		[Inject(Id = "localplayer")]
		public zaltanix.corebase.user.UserModel player;

		public CallDroneClaim()
		{
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/User/DroneClaim";
		}
	}
}
