using zaltanix.ui;
using TMPro;
using UnityEngine;

namespace zaltanix.idlecats {
	public class WaitPopup : IdleCatsBasicPopup {
		//inspector public variables ---------------------------------------------------------------
		public TextMeshProUGUI descriptionLabel;
		public RectTransform loadingIconTransform;

		//public constants -------------------------------------------------------------------------
		public const float LOADING_ROTATION_SPEED = 100f;

		public void SetDescriptionText(string text) {
			this.descriptionLabel.text = text;
		}

		private void Update() {
			this.loadingIconTransform.Rotate(Vector3.forward * LOADING_ROTATION_SPEED * Time.deltaTime);
		}

		private void OnDisable() {
			//force this popup to be really hidden, so the lock system can work properly
			this.HideNow();
		}

		public override void OnPopupBackgroundClick() {
			//do nothing here on purpose
		}

		/// <summary>
		/// The back button never dismisses the wait popup; it shows the quit alert instead.
		/// </summary>
		public override void OnNativeBackButtonClick() {
			NativeBackButtonController.ShowQuitAlert();
		}
	}
}
