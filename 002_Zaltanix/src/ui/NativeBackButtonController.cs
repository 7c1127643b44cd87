using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
	// NativeBackButtonController.cs
	// The device's back button (Escape) goes to the top menu: the top popup, or else the main menu.
	// ShowQuitAlert asks with a native alert whether to quit the game.
	public class NativeBackButtonController : MonoBehaviour
	{
		public const string QUIT_BUTTON = "Quit";
		public const string CANCEL_BUTTON = "Cancel";

		[Inject]
		private MenuController _menuController;

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && _menuController.topMenu != null)
				_menuController.topMenu.OnNativeBackButtonClick();
		}

		public static void ShowQuitAlert()
		{
			NativeAlert.ShowAlert("Quit", "Do you want to quit the game?", OnQuitAlertClick, QUIT_BUTTON, CANCEL_BUTTON);
		}

		private static void OnQuitAlertClick(string button)
		{
			NativeAlert.ClearAlertCallback(OnQuitAlertClick);
			if (button == QUIT_BUTTON)
				Application.Quit();
		}
	}
}
