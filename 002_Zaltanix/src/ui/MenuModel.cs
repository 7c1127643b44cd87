using System;

namespace zaltanix.ui
{
	// MenuModel.cs
	// A menu of the UISettings: its name and the Resources path of the prefab it is made from.
	[Serializable]
	public class MenuModel
	{
		public string menuName;
		public string prefabPath;
	}
}
