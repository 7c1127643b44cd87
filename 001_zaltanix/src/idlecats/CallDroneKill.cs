/*
 * Server request for /User/DroneKill that sends only the session; prizeGems is a public field, not
 * a parameter.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;
namespace zaltanix.idlecats
{
	public class CallDroneKill : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		public int prizeGems;

		public CallDroneKill()
		{
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/User/DroneKill";
		}
	}
}
