/*
 * Server request for /User/ConsumeBoost that sends the session plus whichever boost id is
 * assigned.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
namespace zaltanix.idlecats
{
	public class CallConsumeBoost : CallBase
	{

		[Inject]
		public CoreServerSettings serverSettings;

		[Inject(Id = "localplayer")]
		public zaltanix.corebase.user.UserModel player;
		[Inject(Id = "localplayer")]
		public zaltanix.corebase.IGameDynamicModel dynamicData;

		public CallConsumeBoost()
		{
		}

		/// <summary>
		/// It has no getter and Newtonsoft.Json skips it; each assignment goes straight into
		/// AddParameter.
		/// </summary>
		[JsonIgnore]
		public string boostId
		{
			set
			{
				AddParameter("boostId", value);
			}
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/User/ConsumeBoost";
		}
	}
}
