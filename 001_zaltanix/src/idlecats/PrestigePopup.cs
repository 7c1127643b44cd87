/*
 * Shows the player's infinity seeds, the earnings bonus they give, and how many seeds a prestige
 * would earn now, and asks for confirmation before resetting. OnInAnimationStart caches the game
 * model and config, fills the static labels, and decides whether prestige is locked behind a goal.
 * Update recalculates the earned seeds every frame once that cache exists. It uses _mode so the
 * button objects are toggled only when the enabled state changes. Confirming resets the research
 * popup's scroll history before calling DoPrestige with the last amount Update computed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Zenject;

using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.ui;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace zaltanix.idlecats
{
    public class PrestigePopup : IdleCatsBasicPopup
    {
        /// <summary>
        /// Tracks which prestige button is showing so Update toggles the GameObjects only when the
        /// state changes. NONE forces the first update to apply one.
        /// </summary>
        public enum eMode
        {
            NONE,
            ENABLED,
            DISABLED
        }

        //EXPOSED VARIABLES
        public TextMeshProUGUI infinitySeedsLabel;
        public TextMeshProUGUI earningBonusLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI prestigeEarnedLabel;
        public BasicButton prestigeButton;
        public BasicButton disabledPrestigeButton;
        public GameObject goalWidget;
        public TextMeshProUGUI goalDescriptionLabel;
        public GameObject prestigeFrameObject;
        public InfoWidget infinitySeedsInfoWidget;
        public TextMeshProUGUI ancientSeedsLabel;
        public InfoWidget ancientSeedsInfoWidget;

        //INJECTIONS
        [Inject]
        private GameController _gameController;
        [Inject]
        private GameStaticModel _gameStaticModel;
        [Inject]
        private FarmSystem _farmSystem;
        [Inject]
        private MapSystem _mapSystem;
        [Inject]
        private SaveSystem _saveSystem;
        [Inject]
        private MenuProvider _menuProvider;
        [Inject]
        private UserController _userController;

        //MEMBERS
        private eMode _mode;
        /// <summary>
        /// Set on opening; Update does nothing until this is set.
        /// </summary>
        private GameModel _gameModel;
        private GameConfigStaticModel _gameConfig;
        /// <summary>
        /// Recomputed each frame by Update and handed to DoPrestige on confirmation.
        /// </summary>
        private double _infinitySeedsEarned;
        /// <summary>
        /// When true, Update leaves both prestige buttons hidden and the goal widget stays in their
        /// place.
        /// </summary>
        private bool _isPrestigeLocked;
        

        //GETTERS/SETTERS

        //BASIC METHODS
        public PrestigePopup() : base()
        {
        }

        //SUBSCRIPTIONS METHODS

        //PUBLIC METHODS

        public void OnInAnimationStart()
        {
            _gameModel = _gameController.model;
            _gameConfig = _gameStaticModel.GetGameConfig();

            string infinitySeedUnitFormat = "";
            // The number and its unit suffix come back separately and are joined with a space only
            // when a suffix exists.
            string infinitySeedsText = ExtensionsUtil.ToShortNoDecimalsUnit(_gameModel.infinitySeeds, out infinitySeedUnitFormat);

            if (!string.IsNullOrEmpty(infinitySeedUnitFormat))
            {
                infinitySeedsText += " " + infinitySeedUnitFormat;
            }

            infinitySeedsLabel.text = infinitySeedsText;

            double bonusMultiplier = _farmSystem.GetInfinitySeedsBonus();
            // The per-seed multiplier is shown as a percent. Example: 0.02 shows as "2".
            string bonus = (bonusMultiplier * 100).ToDotSeparated("N0");

            descriptionLabel.text = string.Format(Language.Get("UI_PRESTIGE_POPUP_DESCRIPTION", "UI"), bonus);

            // Example: 50 seeds at a multiplier of 0.02 give 1.0, shown as "+100%".
            double bonusTotal = _gameModel.infinitySeeds * bonusMultiplier;
            earningBonusLabel.text = "+" + (bonusTotal * 100).ToDotSeparated("N0") + "%";

            // Clearing the mode and earned amount on each opening makes the first Update set the
            // button state from scratch.
            _mode = eMode.NONE;
            _infinitySeedsEarned = 0;

            // Prestige is locked only when the player has no infinity seeds, no tutorial is
            // running, and the prestige tutorial can be enabled. The goal text then shows
            // tutorial_infinity_seeds as the target.
            if (_gameModel.infinitySeeds == 0 && !this._userController.View.Model.isTutorialRunning && _gameController.prestigeTutorial.CanBeEnabled())
            {
                _isPrestigeLocked = true;
                goalWidget.SetActive(true);
                prestigeFrameObject.SetActive(false);
                this.prestigeButton.gameObject.SetActive(false);
                this.disabledPrestigeButton.gameObject.SetActive(false);

                this.goalDescriptionLabel.text = string.Format(Language.Get("UI_PRESTIGE_POPUP_GOAL_DESCRIPTION", "UI"), _gameConfig.tutorial_infinity_seeds.ToString());
            }
            else
            {
                _isPrestigeLocked = false;
                goalWidget.SetActive(false);
                prestigeFrameObject.SetActive(true);
            }

            // Both info bubbles start hidden each time the popup opens.
            infinitySeedsInfoWidget.HideNow();
            ancientSeedsInfoWidget.HideNow();

            this.ancientSeedsLabel.text = _userController.GetResourceAmount("ancient_seeds").ToDotSeparated("N0");
            // The config bonus is a fraction shown as a percent. Example: 0.05 shows as "5".
            this.ancientSeedsInfoWidget.label.text = string.Format(Language.Get("UI_PRESTIGE_POPUP_ANCIENT_SEEDS_INFO", "UI"), (_gameConfig.ancient_seed_bonus * 100).ToString("N0"));
        }

        public void OnOutAnimationStart()
        {
            infinitySeedsInfoWidget.Hide();
            ancientSeedsInfoWidget.Hide();
        }
        

        //PRIVATE METHODS
        private void Update()
        {
            // Update can run before the first opening, when no model has been cached yet.
            if (_gameModel == null)
                return;

            _infinitySeedsEarned = _farmSystem.GetPrestigeEarned();

            // A player with no infinity seeds, whose prestige tutorial can no longer be enabled,
            // gets tutorial_extra_infinity_seeds on top of the computed amount.
            if (!_gameController.prestigeTutorial.CanBeEnabled() && _gameController.model.infinitySeeds <= 0)
            {
                _infinitySeedsEarned += _gameConfig.tutorial_extra_infinity_seeds;
            }

            string prestigeEarnedUnitFormat = "";
            string prestigeEarnedText = ExtensionsUtil.ToShortNoDecimalsUnit(_infinitySeedsEarned, out prestigeEarnedUnitFormat);

            if (!string.IsNullOrEmpty(prestigeEarnedUnitFormat))
            {
                prestigeEarnedText += " " + prestigeEarnedUnitFormat;
            }

            prestigeEarnedLabel.text = prestigeEarnedText;

            // While locked, the buttons keep the state set in OnInAnimationStart.
            if (!_isPrestigeLocked)
            {
                if (_infinitySeedsEarned > 0)
                {
                    // Each branch changes the buttons only on a transition, so a steady amount
                    // causes no GameObject toggling.
                    if (_mode != eMode.ENABLED)
                    {
                        _mode = eMode.ENABLED;
                        this.prestigeButton.gameObject.SetActive(true);
                        this.disabledPrestigeButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (_mode != eMode.DISABLED)
                    {
                        _mode = eMode.DISABLED;
                        this.prestigeButton.gameObject.SetActive(false);
                        this.disabledPrestigeButton.gameObject.SetActive(true);
                    }
                }
            }
        }

        public void OnPrestigeButtonClick()
        {
            // Ignores clicks while the popup is not visible or when nothing would be earned,
            // matching the enabled button rule in Update.
            if (!this.isVisible || _infinitySeedsEarned <= 0)
                return;

            ConfirmationPopup confirmationPopup = this._menuProvider.GetMenuNow<ConfirmationPopup>("ConfirmationPopup");

            confirmationPopup.SetDescriptionText(Language.Get("UI_PRESTIGE_POPUP_CONFIRMATION", "UI"));
            confirmationPopup.SetAcceptButtonText(Language.Get("UI_ACCEPT_BUTTON", "UI"));
            confirmationPopup.SetCancelButtonText(Language.Get("UI_CANCEL_BUTTON", "UI"));
            // The native back button acts as cancel on the confirmation.
            confirmationPopup.SetCancelAsNativeBackButton();
            confirmationPopup.SetAcceptButtonCallback(OnPrestigeAcceptButtonClick);

            confirmationPopup.Show();
        }

        private void OnPrestigeAcceptButtonClick()
        {
            ResearchPopup researchPopup = this._menuProvider.GetMenuNow<ResearchPopup>("ResearchPopup");
            // Research scroll history is reset before the prestige reset is applied.
            researchPopup.ResetAllScrollHistory();

            // Passes the amount from the latest Update, including any tutorial extra, with false
            // as the second argument.
            _gameController.DoPrestige(_infinitySeedsEarned, false);

            Hide();
        }

        public void OnInfinitySeedsInfoButtonClick()
        {
            infinitySeedsInfoWidget.Show();
        }

        public void OnAncientSeedsInfoButtonClick()
        {
            ancientSeedsInfoWidget.Show();
        }
    }
}
