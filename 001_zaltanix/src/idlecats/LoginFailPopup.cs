/*
 * Menu with a description text, an accept callback, sounds on open and close, and a quit alert on
 * the device back button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using zaltanix.ui;
using Zenject;

namespace zaltanix.idlecats
{
	public class LoginFailPopup : BasicMenu
	{
		[Inject] private MusicSystem _musicSystem = default;
		#region Public Variables
		public TextMeshProUGUI descriptionLabel;
		public string openSound = default;
		public string closeSound = default;
		#endregion

		#region Private Variables
		private UnityAction _acceptCallback;
		#endregion

		#region Event Handlers
		public void OnInAnimationStart()
		{
			_musicSystem.PlayUISound ("ui_menu_open", openSound);
		}

		public void OnOutAnimationStart()
		{
			_musicSystem.PlayUISound ("ui_menu_close", closeSound);
		}

		public void SetDescriptionText(string text)
		{
			descriptionLabel.text = text;
		}


		#region Events handling

		/// <summary>
		/// Disabling drops the callback and hides the menu at once, so each showing needs its
		/// callback set again.
		/// </summary>
		private void OnDisable()
		{
			_acceptCallback = null;
			HideNow();
		}

		public void SetAcceptButtonCallback(UnityAction callback)
		{
			_acceptCallback = callback;
		}

		/// <summary>
		/// Hides first, then runs the callback if one was set.
		/// </summary>
		public void OnAcceptButtonClick()
		{
			Hide();
			if (_acceptCallback != null)
				_acceptCallback();
		}

		public override void OnNativeBackButtonClick()
		{
			NativeBackButtonController.ShowQuitAlert();
		}
		#endregion
		#endregion
	}
}
