/*
 * Request for "/ItemService/ImproveItem" that carries the session, a Time value and the item under
 * the key "Id".
 */
using zaltanix.corebase.user;
using Zenject;
using Newtonsoft.Json;
using zaltanix.corebase;

namespace zaltanix.coreserver.calls.buildingservice
{
	public class CallImproveItem : CallBase
	{
		[Inject]
		public UserModel model;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		[Inject]
		public CoreServerSettings serverSettings;

		public string message = string.Empty;

		[JsonIgnore]
		public int Time { set { AddParameter("Time", value.ToString()); } }

		[JsonIgnore]
		public string DynamicItemId { set { AddParameter("Id", value); } }

		public class Factory : CallCreator<CallImproveItem> { }

		/// <summary>
		/// Runs after field injection, which is why serverSettings is usable here and not in a
		/// constructor.
		/// </summary>
		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/ItemService/ImproveItem";
		}
	}
}
