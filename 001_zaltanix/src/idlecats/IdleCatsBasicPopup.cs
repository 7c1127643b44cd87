/*
 * Base popup that adds the configured open and close sounds to the popup animation starts. Each
 * handler runs the PopupMenu logic first and then plays its sound.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.ui;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    public class IdleCatsBasicPopup : PopupMenu
    {
        #region Serialized Fields
        public string openSound = default;
        public string closeSound = default;
        #endregion
        
        #region Resolved dependencies
        [Inject] private MusicSystem _musicSystem = default;
        #endregion
        
        #region Event Handlers
        public void OnPopupInAnimationStart()
        {
            base.OnPopupInAnimationStart();
            _musicSystem.PlayUISound("ui_menu_open", openSound);
        }

        public void OnPopupOutAnimationStart()
        {
            base.OnPopupOutAnimationStart();
            _musicSystem.PlayUISound("ui_menu_close", closeSound);
        }

        #endregion
    }
}
