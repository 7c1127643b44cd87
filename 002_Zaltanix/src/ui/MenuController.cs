using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
	// MenuController.cs
	// Shows the main menu (the initialMenu at start) and keeps the stack of popups shown over it:
	// the menu under a new top popup loses its focus, and gets it back when the popups over it leave.
	public class MenuController : MonoBehaviour
	{
		public string initialMenu;

		[Inject]
		private MenuProvider _menuProvider;

		private readonly List<PopupMenu> _popups = new List<PopupMenu>();

		public BasicMenu mainMenu { get; private set; }

		// The popup on top, or else the main menu.
		public BasicMenu topMenu => _popups.Count > 0 ? _popups[_popups.Count - 1] : mainMenu;

		private void Start()
		{
			if (!string.IsNullOrEmpty(initialMenu))
				_menuProvider.GetMenu<BasicMenu>(initialMenu, ShowMainMenu);
		}

		public void ShowMainMenu(BasicMenu menu)
		{
			if (mainMenu != null && mainMenu != menu)
				mainMenu.Hide();
			mainMenu = menu;
			menu.Show();
		}

		public PopupMenu PeekTopPopup()
		{
			return _popups.Count > 0 ? _popups[_popups.Count - 1] : null;
		}

		public void PushPopup(PopupMenu popup)
		{
			if (_popups.Contains(popup))
				return;
			if (topMenu != null)
				topMenu.LoseFocus();
			_popups.Add(popup);
		}

		public void RemovePopup(BasicMenu menu)
		{
			bool wasTop = menu == PeekTopPopup();
			if (_popups.Remove(menu as PopupMenu) && wasTop && topMenu != null)
				topMenu.GetFocus();
		}
	}
}
