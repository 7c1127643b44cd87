using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.gameeditor
{
	// GameEditor.cs
	// The in-game editor: the registry of its menus by name. OnGUI draws a bar with a button for each
	// menu shown in it (which opens that menu alone), then the current menu: the last one pushed.
	// PushMenu opens a menu over the current one, PopMenu closes the current one.
	public class GameEditor : MonoBehaviour
	{
		public static GameEditor instance { get; private set; }

		public GameEditorSettings settings;

		private readonly Dictionary<string, IGameEditorMenu> _menus = new Dictionary<string, IGameEditorMenu>();
		private readonly List<IGameEditorMenu> _openMenus = new List<IGameEditorMenu>();

		public IGameEditorMenu currentMenu => _openMenus.Count > 0 ? _openMenus[_openMenus.Count - 1] : null;

		private void Awake()
		{
			instance = this;
		}

		public void RegisterMenu(IGameEditorMenu menu)
		{
			_menus[menu.name] = menu;
		}

		public void PushMenu(string menuName)
		{
			IGameEditorMenu menu = _menus[menuName];
			_openMenus.Add(menu);
			menu.Enable();
		}

		public void PopMenu()
		{
			IGameEditorMenu menu = currentMenu;
			if (menu == null)
				return;
			_openMenus.RemoveAt(_openMenus.Count - 1);
			menu.Disable();
		}

		private void OnGUI()
		{
			GUILayout.BeginHorizontal();
			foreach (IGameEditorMenu menu in _menus.Values)
				if (menu.showInMenuBar && GUILayout.Button(menu.name))
				{
					while (currentMenu != null)
						PopMenu();
					PushMenu(menu.name);
				}
			GUILayout.EndHorizontal();
			if (currentMenu != null)
				currentMenu.DrawEditor();
		}

		private void OnDrawGizmos()
		{
			if (currentMenu != null)
				currentMenu.DrawGizmos();
		}
	}
}
