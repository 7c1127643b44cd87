/*
 * Server request for /User/ClaimVideoPrize whose only parameter is the session, added in OnInject
 * once Zenject has injected serverSettings.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;
namespace zaltanix.idlecats
{
	public class CallClaimVideoPrize : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		[Inject(Id = "localplayer")]
		public zaltanix.corebase.user.UserModel player;

		public CallClaimVideoPrize() {

		}
				
		[Inject]
		public void OnInject()
		{
			AddParameter("session", this.serverSettings.session);
			command = "/User/ClaimVideoPrize";
		}
	}
}
