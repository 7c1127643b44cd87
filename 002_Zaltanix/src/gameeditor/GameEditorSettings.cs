using UnityEngine;

namespace zaltanix.gameeditor
{
	// GameEditorSettings.cs
	// Size of the in-game editor's menus.
	[CreateAssetMenu(fileName = "GameEditorSettings", menuName = "Zaltanix/Game Editor Settings")]
	public class GameEditorSettings : ScriptableObject
	{
		public float menuWidth;
		public float menuHeight;
	}
}
