/*
 * Plain data record for one booster: its eBoosterId, icon, bonus, duration and fx fields.
 */
namespace zaltanix.idlecats
{
	public class BoosterStaticModel
	{
		public enum eBoosterId
		{
			BOLT_2,
			BOLT_4,
			BOLT_50,

			ULTRA_CAT,
			MANY_BIRD,
			TIME_MACHINE,

			MAX_TYPE
		}

		public eBoosterId id;
		public string icon;
		public float bonus;
		public int duration;
		public string fx;
	}
}
