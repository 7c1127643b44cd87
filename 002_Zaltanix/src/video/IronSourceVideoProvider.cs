/*
 * Adapts the IronSource rewarded video SDK to the VideoAdProvider contract. Initialize attaches
 * handlers to the SDK's static rewarded-video events, sets the user id and starts the SDK with the
 * platform game id from the injected settings; Dispose detaches the same handlers. Each SDK event
 * becomes a DesignEvent for the analytics provider and usually a message on the message bus, and
 * availability, close and failure events also call the callbacks the system set through
 * SetCallbacks. The _isVideoRewarded flag links the calls: ShowVideo clears it, the rewarded event
 * sets it, and the close event passes it to the finished callback.
 */
using Zaltanix.Core.Analytics;
using zaltanix.corebase.user;
using zaltanix.video.events;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
    public class IronSourceVideoProvider : VideoAdProvider
    {
        #region Private variables
        [Inject]
        private IronSourceSettings _settings;

        [Inject(Id = "localplayer")]
        private UserModel _userModel;

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        [Inject]
        private IMessageBus _messageBus;

        /// <summary>
        /// _isVideoAvailable holds the last availability the SDK reported; _isVideoRewarded records
        /// whether the reward event arrived for the video being shown.
        /// </summary>
        private bool _isVideoAvailable;
        private bool _isVideoRewarded;
        #endregion

        #region Properties
        public override bool IsVideoAvailable
        {
            // True if the last availability event said so or the SDK reports a ready video right
            // now, so a stale false flag does not hide a ready video.
            get => _isVideoAvailable || IronSource.Agent.isRewardedVideoAvailable();
            protected set => _isVideoAvailable = value;
        }

        public override string UserId
        {
            // Write-only: the value goes straight to the SDK and nothing is stored here.
            set => IronSource.Agent.setUserId(value);
        }
        #endregion

        #region Methods
        public override void PreloadVideo()
        {
            // Nothing is requested; availability arrives only through
            // OnRewardedVideoAvailabilityChanged, which drives the system's received and
            // not-received callbacks.
            Debug.Log($"#Video# IronSource preloading video. IronSource does not preload rewarded videos.");
        }

        public override bool ShowVideo()
        {
            // With no video ready the failure goes through OnError, so analytics, the bus and the
            // playback-failed callback all hear of it before false tells the system to try the
            // next provider.
            if (!IsVideoAvailable)
            {
                OnError(EError.VideoNotLoaded);
                return false;
            }

            // Cleared before showing so a reward from an earlier video cannot reach the finished
            // callback of this one.
            _isVideoRewarded = false;

            IronSource.Agent.showRewardedVideo();

            return true;
        }

        public override void Initialize()
        {
            Debug.Log($"#Video# IronSource initializing...");

            // VideoAdSystem matches this value against its configured provider order when choosing
            // who shows a video.
            AdProvider = EProvider.IronSource;

            //! Setup callbacks for Rewarded Video events.
            IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoAdStarted;
            // The events are static, so these handlers stay attached until Dispose removes each
            // one.
            IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoEnded;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdFailed;
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpened;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoRewarded;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;

            //! Report the app start-up.
            IronSource.Agent.reportAppStarted();

            //! Setup the SDK config to use callbacks.
            IronSourceConfig.Instance.setClientSideCallbacks(true);

            //! Initialize the SDK.
            IronSource.Agent.setUserId(_userModel.Id);
            // The user id is set before init so the SDK starts with it; the game id depends on the
            // runtime platform.
            IronSource.Agent.init(_settings.gameId);

            //! Handle the SDK's network state.
            IronSource.Agent.shouldTrackNetworkState(true);

            //! Check SDK integration.
            Debug.Log($"#Video# Checking IronSource integration...");
            IronSource.Agent.setAdaptersDebug(true);
            IronSource.Agent.validateIntegration();
            Debug.Log($"#Video# Checking IronSource integration DONE.");

            Debug.Log($"#Video# IronSource initialization DONE.");
        }

        /// <summary>
        /// Removes the handlers that Initialize added, one for one, so a disposed provider stops
        /// reacting to SDK events.
        /// </summary>
        public override void Dispose()
        {
            Debug.Log($"#Video# Disposing of IronSource...");
            IronSourceEvents.onRewardedVideoAdStartedEvent -= OnRewardedVideoAdStarted;
            IronSourceEvents.onRewardedVideoAdEndedEvent -= OnRewardedVideoEnded;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoAdFailed;
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpened;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoRewarded;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChanged;
            Debug.Log($"#Video# Disposing of IronSource DONE.");
        }

        public void CheckIntegration()
        {
        }

        /// <summary>
        /// Unity calls this on the component when the app pauses or resumes; the state is passed on
        /// to the SDK.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            Debug.Log($"#Video# Communicating IronSource application paused: {isPaused}");
            IronSource.Agent.onApplicationPause(isPaused);
        }

        #region Rewarded Video Callbacks
        //! Invoked when the RewardedVideo ad view has started video playback.
        private void OnRewardedVideoAdStarted()
        {
            // Category, network and ad type label the analytics event; the bus message takes the
            // first entry, "Video", as its type.
            string[] parameters = new string[] {
                "Video",
                "IronSource",
                "Rewarded Video"
            };

            DesignEvent analytics = new DesignEvent(
                "Started",
                parameters: parameters
            );

            _analyticsProvider.SendEvent(analytics);

            _messageBus.Notify(new StartedVideo(parameters[0]));

            Debug.Log($"#Video# IronSource Rewarded video started playback.");
        }

        //! Invoked when the RewardedVideo ad view has finished video playback.
        private void OnRewardedVideoEnded()
        {
            string[] parameters = new string[] {
                "Video",
                "IronSource",
                "Rewarded Video"
            };

            DesignEvent analytics = new DesignEvent(
                "Ended",
                parameters: parameters
            );

            // Playback ending is only reported; the finished callback waits for the close event.
            _analyticsProvider.SendEvent(analytics);

            _messageBus.Notify(new events.EndedVideo());

            Debug.Log($"#Video# IronSource Rewarded video finished playback.");
        }

        //! Invoked when the user completed the video and should be rewarded.
        private void OnRewardedVideoRewarded(IronSourcePlacement placement)
        {
            string[] parameters = new string[] {
                "Video",
                "IronSource",
                "Rewarded Video"
            };

            DesignEvent analytics = new DesignEvent(
                "Rewarded",
                parameters: parameters
            );

            _analyticsProvider.SendEvent(analytics);

            _messageBus.Notify(new events.RewardedVideo());

            Debug.Log($"#Video# IronSource Rewarded video rewarded");

            // Set after notifying; OnRewardedVideoAdClosed reads it when the ad view closes.
            _isVideoRewarded = true;
        }

        //! Invoked when the Video Ad view has opened.
        //! The user has about to open rewarded video ad view and got app focus.
        private void OnRewardedVideoAdOpened()
        {
            string[] parameters = new string[] {
                "Video",
                "IronSource",
                "Rewarded Video"
            };

            DesignEvent analytics = new DesignEvent(
                "Opened",
                parameters: parameters
            );

            _analyticsProvider.SendEvent(analytics);

            // Opening also sends StartedVideo, this time typed with the third entry, so listeners
            // can get StartedVideo from both the open and the start event with different type
            // strings.
            _messageBus.Notify(new events.StartedVideo(parameters[2]));

            Debug.Log($"#Video# IronSource Rewarded video opened and obtained app focus.");
        }

        //! Invoked when the Video Ad view is about to be closed.
        //! The user has closed rewarded video ad view and the game is getting app focus.
        private void OnRewardedVideoAdClosed()
        {
            string[] parameters = new string[] {
                "Video",
                "IronSource",
                "Rewarded Video"
            };

            var analytics = new DesignEvent(
                "Closed",
                parameters: parameters
            );

            // Close is where the system learns the outcome: the finished callback gets the
            // provider name, here "IronSource", and whether the reward event came first.
            _messageBus.Notify(new events.ClosedVideo(parameters[2]));
            _analyticsProvider.SendEvent(analytics);

            Debug.Log($"#Video# IronSource Rewarded video closed and game obtained app focus.");
            if (OnVideoFinishedAction != null)
            {
                OnVideoFinishedAction(AdProvider.ToString(), _isVideoRewarded);
            }
        }

        //! Invoked when there is a change in the ad availability status.
        private void OnRewardedVideoAvailabilityChanged(bool available)
        {
            // Stored for both values; when false, IsVideoAvailable still depends on the SDK's live
            // check.
            _isVideoAvailable = available;

            if (available)
            {
                // This event's category is "Videos", unlike the "Video" used by the other events.
                var analytics = new DesignEvent(
                    "Received",
                    parameters: new string[] {
                        "Videos",
                        "IronSource",
                        "Rewarded Video"
                    }
                );

                _analyticsProvider.SendEvent(analytics);
                
                Debug.Log($"#Video# IronSource new rewarded video available.");

                // Because PreloadVideo does nothing, these availability changes are the only
                // source of the system's received and not-received callbacks.
                if (OnVideoReceivedAction != null)
                    OnVideoReceivedAction();
            } else
            {
                Debug.Log($"#Video# IronSource NO rewarded video received.");

                if (OnVideoNotReceivedAction != null)
                    OnVideoNotReceivedAction();
            }
        }

        //! Invoked when the RewardedVideo failed to show.
        private void OnRewardedVideoAdFailed(IronSourceError error)
        {
            // The SDK's numeric code is cast straight to EError.
            OnError(ConvertToError(error.getErrorCode()));
        }

        /// <summary>
        /// Shared failure path for a refused ShowVideo and the SDK's show-failed event; the
        /// analytics event is named after the EError value and tagged "Failed".
        /// </summary>
        private void OnError(EError error)
        {
            string[] parameters = new string[] {
                "Video",
                "IronSource",
                "Rewarded Video",
                "Failed"
            };

            var eventName = error.ToString();

            var analytics = new DesignEvent(
                eventName,
                parameters: parameters
            );

            _messageBus.Notify(new events.FailedVideo());
            _analyticsProvider.SendEvent(analytics);

            Debug.Log($"#Video# IronSource Rewarded video failed with error {error}");

            // Lets the system clear its showing state, preload again and answer the waiting
            // caller.
            if (OnVideoPlaybackFailed != null)
                OnVideoPlaybackFailed();
        }
        #endregion

        private static EError ConvertToError(int errorCode)
        {
            // A plain cast: a code with no matching EError member still converts, and its ToString
            // gives the number.
            return (EError) errorCode;
        }
        #endregion
    }
}
