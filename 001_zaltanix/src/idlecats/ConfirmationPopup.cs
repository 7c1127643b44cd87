/*
 * A reusable yes/no popup. Callers set the description, the button labels, the optional callbacks,
 * and which button the native back button acts as. Each button hides the popup and then runs its
 * callback if one was set. A background tap counts as cancel. Disabling the object clears all of
 * this state, so every use has to set it up again.
 */
using TMPro;
using UnityEngine.Events;

namespace zaltanix.idlecats
{
    public class ConfirmationPopup : IdleCatsBasicPopup
    {
        public TextMeshProUGUI descriptionLabel;
        public BasicButton acceptButton;
        public BasicButton cancelButton;

        private UnityAction _acceptCallback, _cancelCallback;
        private bool _isAcceptNativeBackButton;

        private void OnDisable()
        {
            // Resetting here stops callbacks from an earlier use from running on a later one. It
            // also puts the back button back to its default of cancel.
            _acceptCallback = null;
            _cancelCallback = null;
            _isAcceptNativeBackButton = false;
            HideNow();
        }

        public void SetDescriptionText(string text)
        {
            descriptionLabel.text = text;
        }

        public void SetAcceptButtonText(string text)
        {
            acceptButton.label.text = text;
        }

        public void SetCancelButtonText(string text)
        {
            cancelButton.label.text = text;
        }

        public void SetAcceptButtonCallback(UnityAction callback)
        {
            _acceptCallback = callback;
        }

        public void SetCancelButtonCallback(UnityAction callback)
        {
            _cancelCallback = callback;
        }

        public void SetAcceptAsNativeBackButton()
        {
            _isAcceptNativeBackButton = true;
        }

        public void SetCancelAsNativeBackButton()
        {
            _isAcceptNativeBackButton = false;
        }

        #region POPUP_COMMANDS

        public void OnAcceptButtonClick()
        {
            // The hide is requested before the callback runs. A null callback is skipped, so the
            // button then only closes the popup.
            Hide();
            if (_acceptCallback != null)
            {
                _acceptCallback();
            }
        }

        public void OnCancelButtonClick()
        {
            Hide();
            if (_cancelCallback != null)
            {
                _cancelCallback();
            }
        }

        public override void OnPopupBackgroundClick()
        {
            OnCancelButtonClick();
        }

        public override void OnNativeBackButtonClick()
        {
            // Acts as accept only after SetAcceptAsNativeBackButton has been called since the last
            // disable. Otherwise it acts as cancel.
            if (_isAcceptNativeBackButton)
            {
                OnAcceptButtonClick();
            }
            else
            {
                OnCancelButtonClick();
            }
        }

        #endregion
    }
}
