/*
 * Shows a short-lived challenge notification in one of two states: a challenge became available,
 * or one was completed at a rank tier. Both public entry points store the rank icon name and then
 * go through CommonShow. CommonShow opens the menu and restarts a three-second timer that hides
 * it. OnInAnimationStart reads the stored icon name to choose the title text and the sprite, and
 * plays the open sound. The two notification colours are static, so they are fetched from the
 * colour library only once and then shared by every instance.
 */
using System.Collections;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class ChallengeNotificationMenu : IdleCatsBasicMenu
    {
        [Inject] private MusicSystem _musicSystem;
        [Inject] private ColorLibrary _colorLibrary;
        [Inject] private IAssetProvider _assetProvider;
        public string openSound;
        public TextMeshProUGUI title;
        public Image rankIcon;

        private const string DEFAULT_RANK_ICON = "icon_emblem_1";
        /// <summary>
        /// Filled on the first OnInAnimationStart call of any instance, guarded by
        /// _isStaticInitialized.
        /// </summary>
        private static Color _availableColor;
        private static Color _completedColor;
        private static bool _isStaticInitialized = false;

        /// <summary>
        /// Null means the available state. Otherwise it holds the sprite name of the completed
        /// rank.
        /// </summary>
        private string _rankIcon;
        private Coroutine _waitAndHideCoroutine;

        public void ShowAsCompleted(int rankTier)
        {
            // For example, rankTier 3 gives "icon_emblem_3". OnInAnimationStart loads this sprite
            // by that name.
            _rankIcon = $"icon_emblem_{rankTier}";
            CommonShow();
        }

        public void ShowAsAvailable()
        {
            _rankIcon = null;
            CommonShow();
        }

        private void CommonShow()
        {
            // Stopping the pending hide lets a notification that arrives while one is on screen
            // get a full three seconds again.
            if (_waitAndHideCoroutine != null)
            {
                StopCoroutine(_waitAndHideCoroutine);
                _waitAndHideCoroutine = null;
            }

            if (isVisible == false)
            {
                Show();
            }
            else
            {
                // The menu is already visible, so the in-animation hook is called directly to
                // refresh the title, the icon and the sound for the new state.
                OnInAnimationStart();
            }

            _waitAndHideCoroutine = StartCoroutine(WaitAndHide());
        }

        IEnumerator WaitAndHide()
        {
            yield return new WaitForSeconds(3.0f);
            Hide();
        }

        #region ANIMATION

        public void OnInAnimationStart()
        {
            _musicSystem.PlayUISound("ui_menu_open", openSound);
            
            if (_isStaticInitialized == false)
            {
                _isStaticInitialized = true;
                _availableColor = _colorLibrary.GetAssociatedColor("challengeNotificationMenuAvailable");
                _completedColor = _colorLibrary.GetAssociatedColor("challengeNotificationMenuCompleted");
            }

            // A null or empty name selects the available text and the default emblem.
            if (string.IsNullOrEmpty(_rankIcon))
            {
                title.text = Language.Get("UI_CHALLENGE_NOTIFICATION_MENU_AVAILABLE", "UI");
                rankIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(DEFAULT_RANK_ICON);
            }
            else
            {
                title.text = Language.Get("UI_CHALLENGE_NOTIFICATION_MENU_COMPLETED", "UI");
                rankIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_rankIcon);
            }
        }

        #endregion
    }
}
