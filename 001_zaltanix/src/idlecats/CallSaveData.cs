/*
 * Server request for /User/SaveData that sends session, data_name, data_time and body parameters,
 * each added as soon as its setter runs.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;
namespace zaltanix.idlecats
{
	public class CallSaveData : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		public CallSaveData()
		{
		}

		/// <summary>
		/// The value is stored as its decimal text, so 1200 gives "1200".
		/// </summary>
		[JsonIgnore]
		public int dataTime
		{
			set
			{
				AddParameter("data_time", value.ToString());
			}
		}

		[JsonIgnore]
		public string dataName
		{
			set
			{
				AddParameter("data_name", value);
			}
		}

		[JsonIgnore]
		public string body
		{
			set
			{
				AddParameter("body", value);
			}
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/User/SaveData";
		}
	}
}
