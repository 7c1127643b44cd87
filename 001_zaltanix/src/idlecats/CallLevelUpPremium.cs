/*
 * Server request to /Research/LevelUpPremium that sends the session together with time and
 * templateId parameters.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;
using Newtonsoft.Json;
namespace zaltanix.idlecats
{
	public class CallLevelUpPremium : CallBase
	{

		[Inject]
		public CoreServerSettings serverSettings;

		[Inject(Id = "localplayer")]
		public zaltanix.corebase.user.UserModel player;
		[Inject(Id = "localplayer")]
		public zaltanix.corebase.IGameDynamicModel dynamicData;

		public CallLevelUpPremium()
		{
		}

		/// <summary>
		/// The int is turned into text before it is added, so setting time to 90 gives the
		/// parameter value "90".
		/// </summary>
		[JsonIgnore]
		public int time
		{
			set
			{
				AddParameter("time", value.ToString());
			}
		}


		[JsonIgnore]
		public string templateId
		{
			set
			{
				AddParameter("templateId", value);
			}
		}
		
	    [Inject]
	    public  void OnInject()
	    {
	        AddParameter("session", serverSettings.session);
	        command = "/Research/LevelUpPremium";
	    }

	}
}
