/*
 * Server request for /User/LoadData that names the stored data through data_name. Here body is a
 * plain public field, not a parameter, unlike the write-only body of CallSaveData.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;
namespace zaltanix.idlecats
{
	public class CallLoadData : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		public string body;

		public CallLoadData()
		{
		}

		[JsonIgnore]
		public string dataName
		{
			set
			{
				AddParameter("data_name", value);
			}
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/User/LoadData";
		}

	}
}
