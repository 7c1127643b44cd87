/*
 * Server request for /User/ClaimInapp. Zenject calls OnInject after filling the injected fields,
 * so serverSettings.session is ready when it is added.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using Newtonsoft.Json;
using Zenject;
namespace zaltanix.idlecats
{
	public class CallClaimInapp : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		[Inject(Id = "localplayer")]
		public zaltanix.corebase.user.UserModel player;
		[Inject(Id = "localplayer")]
		public zaltanix.corebase.IGameDynamicModel dynamicData;

		public GachaPrizesModel[] prizes;

		public CallClaimInapp()
		{
		}

		/// <summary>
		/// Write-only: assigning a value adds the inApp parameter rather than storing a field.
		/// </summary>
		[JsonIgnore]
		public string inApp
		{
			set
			{
				AddParameter("inApp", value);
			}
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/User/ClaimInapp";
		}
	}
}
