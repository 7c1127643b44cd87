/*
 * Drives the popup where the player watches video ads to extend a timed earnings power-up and
 * claims a separate gem reward. OnInAnimationStart fills the static parts: the description, the
 * maximum duration, the duration marks and the online or offline button state. Update then runs
 * every frame while the canvas is active. It redraws the remaining power-up time and its bars, and
 * calls RefreshGemsPrize to pick between a comeback countdown, a next-reward preview and a claim
 * button. OnWatchMoreButtonClick stamps the server time before showing the ad, and OnVideoShown
 * compares against that stamp to decide whether the power-up is granted.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace zaltanix.idlecats
{
    public class MultiplyEarningsPopup : IdleCatsBasicPopup 
    {
        //PROPERTIES

        //EXPOSED VARIABLES
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI maxDurationLabel;
        public TextMeshProUGUI timeLeftLabel;
        public Slider maxTimeBar;
        public Slider timeLeftBar;
        public Slider nextTimeLeftBar;
        public TextMeshProUGUI requiresOnlineLabel;
        public BasicButton watchMoreButton;
        public BasicButton disabledWatchMoreButton;
        public TextMeshProUGUI comebackLabel;
        public TextMeshProUGUI comebackGemsLabel;
        public TextMeshProUGUI nextLabel;
        public TextMeshProUGUI nextGemsLabel;
        public BasicButton claimButton;
        /// <summary>
        /// Label i marks the duration i * 4 hours on the 24-hour bar and is tinted once the maximum
        /// power-up duration reaches it.
        /// </summary>
        public TextMeshProUGUI[] timeLabels;

        //INJECTIONS
        [Inject]
        protected zaltanix.video.VideoAdSystem _videoSystem;
        [Inject]
        protected GameController _gameController;
        [Inject]
        protected GameStaticModel _gameStaticModel;
        [Inject]
        protected coreserver.controllers.ServerTimeController _serverTimeController;
        [Inject]
        protected corebase.user.UserController _userController;
        [Inject]
        protected Zaltanix.Core.Game.Utils.ColorLibrary _colorLibrary;
        [Inject]
        protected ui.MenuProvider _menuProvider;
        [Inject]
        protected DiContainer _zenject;
        [Inject(Id = "localplayer")]
        protected corebase.user.UserModel _userModel;

        //MEMBERS
        private int _videoStartTimestamp;

        /// <summary>
        /// Makes the color lookup in OnInAnimationStart happen only on the first opening, not on
        /// every opening.
        /// </summary>
        private bool _isStaticInitialized;
        private Color _timeMarkColor;

        //GETTERS/SETTERS

        //BASIC METHODS
        public MultiplyEarningsPopup() : base()
        {
        }

        //SUBSCRIPTIONS METHODS

        //PUBLIC METHODS        
        public void OnInAnimationStart()
        {
            if (!_isStaticInitialized)
            {
                _isStaticInitialized = true;

                _timeMarkColor = _colorLibrary.GetAssociatedColor("timeMarkColor");
            }

            // Asks the video system to preload an ad before the player can press the watch-more
            // button.
            this._videoSystem.PreloadVideo(null);

            var gameStaticConfig = this._gameStaticModel.GetGameConfig();

            descriptionLabel.text = string.Format(Language.Get("UI_MULTIPLY_EARNINGS_DESC", "UI"), gameStaticConfig.video_power_up, this._gameController.GetVideoBonusDuration().ToShortReadableTime(2, TIME_UNIT.SECOND, TIME_UNIT.DAY));
            maxDurationLabel.text = this._gameController.GetMaxVideoPowerUpDuration().ToLongReadableTime(2, TIME_UNIT.SECOND, TIME_UNIT.DAY);

            // All three bars share a 24-hour scale in seconds, so the max, current and projected
            // durations can be compared along the same track.
            maxTimeBar.maxValue = 24 * 60 * 60;
            timeLeftBar.maxValue = 24 * 60 * 60;
            nextTimeLeftBar.maxValue = 24 * 60 * 60;

            float maxTime = this._gameController.GetMaxVideoPowerUpDuration();

            // Example: with a maximum of 10 hours (36000 s), labels 0, 1 and 2 (0, 4 and 8 hours)
            // are tinted, index 3 is skipped, and index 4 (16 hours, 57600 s) ends the loop.
            for (int i = 0; i < timeLabels.Length; i++)
            {
                // Index 3 is never tinted here, but the loop carries on past it to the higher
                // marks.
                if (i == 3)
                    continue;
                
                // Marks rise with i, so the first one out of reach ends the loop and every later
                // mark stays uncolored.
                if (maxTime >= (i * 4 * 60 * 60))
                {
                    timeLabels[i].color = _timeMarkColor;
                }
                else
                    break;
            }

            maxTimeBar.value = maxTime;   

            // Offline players get the disabled button plus the requires-online label in place of
            // the active watch button.
            if(this._userController.View.Model.isOffline)
            {
                this.watchMoreButton.gameObject.SetActive(false);
                this.disabledWatchMoreButton.gameObject.SetActive(true);
                this.requiresOnlineLabel.gameObject.SetActive(true);
            }
            else
            {
                this.watchMoreButton.gameObject.SetActive(true);
                this.disabledWatchMoreButton.gameObject.SetActive(false);
                this.requiresOnlineLabel.gameObject.SetActive(false);
            } 
        }

        /// <summary>
        /// Shows exactly one of three states: a countdown until the next gem reward, a claim button
        /// when a prize is pending, or a preview of the next reward. Update calls it every frame.
        /// </summary>
        private void RefreshGemsPrize()
        {
            int currentTimestamp = _serverTimeController.GetServerTimestamp();
            var configStaticData = this._gameStaticModel.GetConfiguration();
            // The next gem reward opens video_wait_time seconds after the last recorded reward
            // time.
            int nextDayTimestamp = this._userModel.video_reward_time + configStaticData.video_wait_time;

            if (currentTimestamp < nextDayTimestamp)
            {
                comebackLabel.gameObject.SetActive(true);
                nextLabel.gameObject.SetActive(false);
                claimButton.gameObject.SetActive(false);

                int remainingTime = nextDayTimestamp - currentTimestamp;
                // Example: base amount 10, 2 reward steps and a step amount of 5 give 10 + 2 * 5 =
                // 20 gems.
                int gemsCount = configStaticData.video_base_amount + this._userModel.video_reward_steps * configStaticData.video_step_amount;

                comebackLabel.text = string.Format(Language.Get("UI_MULTIPLY_EARNING_COMEBACK", "UI"), remainingTime.ToCronometer(TIME_UNIT.SECOND, TIME_UNIT.HOUR));
                comebackGemsLabel.text = "+" + gemsCount + Language.Get("gems", "RESOURCES");
            }
            else if(this._gameController.model.videoPrizeToCollect)
            {
                // The cooldown has passed and Update has flagged a prize, so only the claim button
                // is shown.
                comebackLabel.gameObject.SetActive(false);
                nextLabel.gameObject.SetActive(false);
                claimButton.gameObject.SetActive(true);
            }
            else
            {
                // The cooldown has passed but no prize is flagged yet, so the next reward amount
                // is previewed using the same formula as the countdown branch.
                comebackLabel.gameObject.SetActive(false);
                nextLabel.gameObject.SetActive(true);
                claimButton.gameObject.SetActive(false);

                int gemsCount = configStaticData.video_base_amount + this._userModel.video_reward_steps * configStaticData.video_step_amount;
                nextGemsLabel.text = "+" + gemsCount + Language.Get("gems", "RESOURCES");
            }
        }

        //BUTTONS
        public void OnWatchMoreButtonClick()
        {
            // Records the server time at the start of the ad so OnVideoShown can measure how long
            // the player stayed on it.
            this._videoStartTimestamp = _serverTimeController.GetServerTimestamp();
            this._videoSystem.ShowVideo("boost", OnVideoShown);
        }

        private void OnVideoShown(bool success)
        {
            if(!success)
            {
                // A failed ad closed less than 15 seconds after it started hides the popup and
                // grants nothing. Example: started at 1000, failing at 1010 gives 1015 > 1010, so
                // it hides. Failing at 1020 still falls through to the power-up.
                if (_videoStartTimestamp + 15 > _serverTimeController.GetServerTimestamp())
                {
                    //se cerro antes de tiempo
                    Hide();
                    return;
                }

            }

            // Reached on success, or on a failure that came at least 15 seconds after the ad
            // began.
            this._gameController.AddVideoPowerUp();
        }

        private void Update()
        {
            // The per-frame work runs only while the popup's canvas is showing.
            if (!canvas.isActiveAndEnabled)
                return;

            int timeLeft = 0;

            int currentTimestamp = _serverTimeController.GetServerTimestamp();
            int timestampFinish = this._gameController.model.finishVideoPowerUpTimestamp;

            // Time left stays 0 once the power-up has expired, so the label and bars never go
            // negative.
            if (timestampFinish > currentTimestamp)
            {
                timeLeft = timestampFinish - currentTimestamp;
            }
         
            timeLeftLabel.text = timeLeft.ToShortReadableTime(-1, TIME_UNIT.SECOND, TIME_UNIT.DAY);

            // Reaching 12 hours of remaining power-up flags a video prize, which RefreshGemsPrize
            // turns into the claim button.
            if(timeLeft >= 12 * 60 * 60)
            {
                this._gameController.model.videoPrizeToCollect = true;
            }

            timeLeftBar.value = timeLeft;
            // The next bar previews the remaining time plus one more video bonus, on the same
            // 24-hour scale.
            nextTimeLeftBar.value = timeLeft + this._gameController.GetVideoBonusDuration();

            RefreshGemsPrize();
        }

        public void OnClaimButtonClick()
        {
            // The main menu's gems display is locked before the server call. The failure path and
            // the paths where no flying widget starts call UnlockGems here; the path that starts
            // the widget does not.
            MainMenu mainMenu = this._menuProvider.GetMenuNow<MainMenu>("MainMenu");

            if (mainMenu != null)
            {
                mainMenu.LockGems();
            }

            // The claim goes through a server call resolved from the container, with separate
            // success and failure callbacks.
            var call = this._zenject.Resolve<CallClaimVideoPrize>();
            call.Call((callObject) =>
            {
                WidgetPool widgetPool = WidgetPool.instance;

                if (widgetPool != null)
                {
                    GameObject gemsWidgetGameObject = widgetPool.getObject("FlyingGemsWidget", true);

                    if (gemsWidgetGameObject != null)
                    {
                        FlyingResourceWidget gemsWidget = gemsWidgetGameObject.GetComponent<FlyingResourceWidget>();

                        if (gemsWidget != null)
                        {
                            // The flying gems start from this popup's position.
                            gemsWidget.Init(this.transform.position);
                        }
                        else if (mainMenu != null)
                        {
                            mainMenu.UnlockGems();
                        }
                    }
                    else if (mainMenu != null)
                    {
                        mainMenu.UnlockGems();
                    }

                    // Clearing the flag makes RefreshGemsPrize stop showing the claim button,
                    // until Update sets it again at the 12-hour mark.
                    this._gameController.model.videoPrizeToCollect = false;
                }
            }, (callObject) => 
            {
                if (mainMenu != null)
                {
                    mainMenu.UnlockGems();
                }
            });
        }        
    }
}
