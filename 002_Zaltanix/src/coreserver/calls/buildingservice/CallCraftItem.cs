/*
 * Builds the "Item/Craft" request: injection adds the session, then write-only setters each pass a
 * named parameter to AddParameter.
 */
using zaltanix.corebase.user;
using Zenject;
using Newtonsoft.Json;
using zaltanix.corebase;

namespace zaltanix.coreserver.calls.buildingservice
{
	public class CallCraftItem : CallBase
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
		public string DynamicItemId { set { AddParameter("dynamic_id", value); } }

		[JsonIgnore]
		public string StaticItemId { set { AddParameter("item", value); } }

		/// <summary>
		/// Goes through the generic AddParameter&lt;int&gt;, while Time is turned into a string
		/// first.
		/// </summary>
		[JsonIgnore]
		public int Quantity { set { this.AddParameter<int>("quantity", value); } }

		[JsonIgnore]
		public string TargetInventory { set { AddParameter("craft_inventory", value); } }

		public class Factory : CallCreator<CallCraftItem> { }

		/// <summary>
		/// Zenject calls this after field injection, so serverSettings is already set when the
		/// session is added.
		/// </summary>
		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "Item/Craft";
		}
	}
}
