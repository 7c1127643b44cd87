/*
 * Asks the player to confirm quitting the application. While the popup is shown, any active touch
 * filter on the input module is saved and cleared so the popup's buttons can be pressed. The saved
 * filter is restored when the popup leaves.
 */
using System;
using zaltanix.input;
using UnityEngine;

namespace zaltanix.idlecats {

    public class QuitPopup : IdleCatsBasicPopup {

        private FilteredInputModule.OnTouchHandled actualTouch;
        private FilteredInputModule.OnTouchUnhandled actualUnTouch;
        private String[] clickableWithoutCallbackObjects;
        private string filteredString = string.Empty;

        #region Animation Callbacks

        /// <summary>
        /// Saves the clickable object, both touch callbacks and the callback-free list before
        /// nulling them; filteredString also marks that something was saved.
        /// </summary>
        public void OnPopupInAnimationStart() {
            if (_filteredInputModule.isFilterEnabled == true) {
                filteredString = _filteredInputModule.clickableObject;
                actualTouch = _filteredInputModule.onTouchHandled;
                actualUnTouch = _filteredInputModule.onTouchUnhandled;
                clickableWithoutCallbackObjects = _filteredInputModule.clickableWithoutCallbackObjects;
                _filteredInputModule.clickableWithoutCallbackObjects = null;
                _filteredInputModule.onTouchHandled = null;
                _filteredInputModule.onTouchUnhandled = null;
                _filteredInputModule.clickableObject = null;
            } else {
                filteredString = string.Empty;
            }

            base.OnPopupInAnimationStart();
        }

        public void OnPopupOutAnimationStart() {
            // Restores only when a filter was saved on the way in; resetting the marker afterwards
            // keeps a second out call from restoring again.
            if (filteredString != string.Empty) {
                _filteredInputModule.clickableObject = filteredString;
                _filteredInputModule.onTouchHandled = actualTouch;
                _filteredInputModule.onTouchUnhandled = actualUnTouch;
                _filteredInputModule.clickableWithoutCallbackObjects = clickableWithoutCallbackObjects;
            }
            filteredString = string.Empty;
            base.OnPopupOutAnimationStart();
        }
        
        #endregion
        
        #region OnClick Events

        /// <summary>
        /// Application.Quit is ignored in the Unity editor, so the popup still hides itself
        /// afterwards.
        /// </summary>
        public void OnAcceptButtonClick() {
            Application.Quit();
            Hide();
        }

        public void OnLaterButtonClick() {
            Hide();
        }
        
        #endregion
    }
}
