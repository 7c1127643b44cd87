/*
 * Popup with a title and a description. Accepting it, through the button or the device back
 * button, closes it and then runs an optional callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace zaltanix.idlecats
{
	public class LabelPopup : IdleCatsBasicPopup
	{

		#region Public Fields
		public TextMeshProUGUI title;
		public TextMeshProUGUI descriptionLabel;
		#endregion

		#region Private Fields
		private UnityAction _acceptCallback;
		#endregion

		public void SetTitleText(string text)
		{
			title.text = text;
		}

		public void SetDescriptionText(string text)
		{
			descriptionLabel.text = text;
		}

		#region Events handling

		/// <summary>
		/// Disabling clears the callback and hides the popup at once, so a callback set for one
		/// showing never fires in a later one.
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

		public void OnAcceptButtonClick()
		{
			Hide();
			if (_acceptCallback != null)
				_acceptCallback();
		}

		/// <summary>
		/// Background taps are ignored, so the popup closes only through accept or back.
		/// </summary>
		public override void OnPopupBackgroundClick()
		{
			//NOP
		}

		public override void OnNativeBackButtonClick()
		{
			OnAcceptButtonClick();
		}
		#endregion
	}
}
