namespace zaltanix.corebase
{
	/// <summary>
	/// Id lists of the characters, items and buildings a player owns.
	/// </summary>
	public class PlayerDynamicModel
	{
		public string[] ownedCharactersId;
		public string[] ownedItemsId;
		public string[] ownedBuildingsId;
	}
}
