/*
 * Prize entry returned by gacha-type calls; the type is stored as a string and exposed as the
 * GachaType enum through Type.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.gachas;
using Newtonsoft.Json;

namespace zaltanix.coreserver.calls.gachas
{
	public class GachaPrizesModel
	{
		//serialized members
		[JsonProperty]
		protected string type;

		[JsonProperty]
		public string json;

		[JsonProperty]
		public readonly int value;

		[JsonProperty]
		public readonly bool highlight;

		public string[] items_created;
		public string[] characters_created;

		/// <summary>
		/// Parameterless constructor for serializer use; value and highlight stay 0 and false
		/// unless deserialization fills them.
		/// </summary>
		public GachaPrizesModel() { }

		protected GachaPrizesModel(string type, string json, int value, bool highlight, string[] items_created, string[] characters_created)
		{
			this.type = type;
			this.json = json;
			this.value = value;
			this.highlight = highlight;
			this.items_created = items_created;
			this.characters_created = characters_created;
		}

		/// <summary>
		/// Reading converts the stored string with ToEnum, passing GachaType.NONE as the default;
		/// writing stores the enum's name.
		/// </summary>
		[JsonIgnore]
		public GachaType Type
		{
			get { return type.ToEnum(GachaType.NONE); }
			set { type = value.ToString(); }
		}
	}
}
