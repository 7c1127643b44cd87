/*
 * Gacha categories numbered 0 to 5; NONE is 0, the default value of the enum.
 */
namespace zaltanix.coreserver.gachas
{
	public enum GachaType
	{
		NONE = 0,
		RESOURCES = 1,
		ITEMS = 2,
		CHARACTERS = 3,
		SKINS = 4,
		BOOSTER = 5
	}
}
