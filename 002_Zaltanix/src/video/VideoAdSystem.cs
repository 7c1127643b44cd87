/*
 * Coordinates several video ad providers: it keeps a daily count of watched videos in PlayerPrefs,
 * reads from static configuration whether ads are enabled and the daily limit, and routes preload
 * and show requests to the providers. Initialize must run first; it resets the count on a new
 * server day, builds the provider order from configuration and installs its own handlers as every
 * provider's callbacks. A show request tries providers in configured order, or in array order when
 * none is configured, stopping at the first that accepts. Provider callbacks then clear
 * _showingVideo, update the count, preload again and answer the caller's pending callback.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Core.Analytics;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
    public class VideoAdSystem : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs keys; stored values persist across sessions, which lets the daily count
        /// survive restarts.
        /// </summary>
        private const string KEY_WATCHED_VIDEOS = "VideoAdSystem_watchedVideos";
        private const string KEY_LAST_WATCHED_VIDEOS_RESET_DATE = "VideoAdSystem_lastWatchedVideosResetDate";

        /// <summary>
        /// Providers assigned in the inspector; null slots are skipped wherever the array is
        /// walked.
        /// </summary>
        public VideoAdProvider[] adProviders;

        [Inject(Id = "localplayer")]
        private UserModel _userModel;
        
        [Inject]
        private IGameStaticModel _gameStaticModel;
        
        [Inject]
        private ServerTimeController _serverTime;

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        /// <summary>
        /// Videos watched since the last daily reset, read and written straight through
        /// PlayerPrefs, 0 when unset.
        /// </summary>
        public int watchedVideos
        {
            get
            {
                return PlayerPrefs.GetInt(KEY_WATCHED_VIDEOS, 0);
            }
            set
            {
                PlayerPrefs.SetInt(KEY_WATCHED_VIDEOS, value);
            }
        }

        /// <summary>
        /// Check if video ad reached limit per player.
        /// </summary>
        public bool IsMaxWatchedVideosReached()
        {
            var conf = _gameStaticModel.GetConfiguration();
            // E.g. with max_daily_video_ads 5, the fifth finished video makes this true; a limit
            // of 0 blocks every video.
            var isMax = watchedVideos >= conf.max_daily_video_ads;

            return isMax;
        }

        /// <summary>
        /// Stored as an int timestamp through ToTimestamp and ToDate; with no stored key the first
        /// read seeds it with the current server time.
        /// </summary>
        private System.DateTime lastWatchedVideosResetDate
        {
            get
            {
                if (!PlayerPrefs.HasKey(KEY_LAST_WATCHED_VIDEOS_RESET_DATE))
                    lastWatchedVideosResetDate = _serverTime.GetServerTime();
                
                return PlayerPrefs.GetInt(KEY_LAST_WATCHED_VIDEOS_RESET_DATE).ToDate();
            }
            set
            {
                PlayerPrefs.SetInt(KEY_LAST_WATCHED_VIDEOS_RESET_DATE, value.ToTimestamp());
            }
        }

        /// <summary>
        /// Pending preload and show replies, plus a reply counter and flag that keep each preload
        /// round to one Available or NoVideos analytics event.
        /// </summary>
        private System.Action<bool> _onVideoReceivedAction;
        private System.Action<bool> _onVideoShownAction;
        private int _adProviderReplies;
        private bool _adProviderTracked;
        /// <summary>
        /// _context labels analytics for the current show, _showingVideo marks a show in progress,
        /// and _adProvidersOrder is the parsed provider order.
        /// </summary>
        private string _context;
        private bool _showingVideo;
        private EProvider[] _adProvidersOrder;

        public void Initialize()
        {
            Debug.Log($"#Video# Video system initializating...");

            var now = _serverTime.GetServerTime();
            // Day of year and year are both compared, so the same day number in a different year
            // still counts as a new day and resets the count to 0.
            if (lastWatchedVideosResetDate.DayOfYear != now.DayOfYear || lastWatchedVideosResetDate.Year != now.Year)
            {
                lastWatchedVideosResetDate = now;
                watchedVideos = 0;
            }

            var conf = _gameStaticModel.GetConfiguration();
            
            string[] state = conf.video_ad_providers_order;
            System.Collections.Generic.List<EProvider> providers = new System.Collections.Generic.List<EProvider>(state.Length);
            foreach(var p in state)
            {
                // MaxServiceId is the fallback, and any entry that comes back as it is dropped, so
                // only recognised providers remain in the order.
                EProvider providerEnum = p.ToEnum<EProvider>(EProvider.MaxServiceId);
                if(providerEnum == EProvider.MaxServiceId)
                    continue;
                
                providers.Add(providerEnum);
            }

            _adProvidersOrder = providers.ToArray();

            foreach (var adProvider in adProviders)
            {
                if (adProvider == null)
                    continue;

                adProvider.UserId = _userModel.Id;
                // Callbacks are set before each provider's Initialize, so events raised once it
                // starts reach these handlers.
                adProvider.SetCallbacks(OnVideoReceived, OnVideoNotReceived, OnVideoFinishes, OnVideoCanceled, OnVideoFailed);
                adProvider.Initialize();
            }

            Debug.Log($"#Video# Video system initialization DONE.");
        }

        public void PreloadVideo(System.Action<bool> onVideoReceived = null)
        {
            Debug.Log($"#Video# Preloading video.");

            var conf = _gameStaticModel.GetConfiguration();
            if (!conf.video_ads_enabled)
            {
                Debug.Log($"#Video# Canceling video preload. Video Ads are disabled in the config file.");
                // The caller always gets an answer: false when ads are disabled.
                onVideoReceived?.Invoke(false);
                return;
            }

            // Counters reset before the limit check, so a new round starts even when it ends
            // early.
            _adProviderReplies = 0;
            _adProviderTracked = false;

            if (IsMaxWatchedVideosReached())
            {
                Debug.Log($"#Video# Unable to preload videos. Max videos reached.");
                onVideoReceived?.Invoke(false);
                return;
            }

            // Stored only when a request goes out; the first received or not-received reply
            // consumes it.
            _onVideoReceivedAction = onVideoReceived;

            Debug.Log($"#Video# Trying to preload videos for each provider.");

            // Every provider is asked; replies arrive later through OnVideoReceived or
            // OnVideoNotReceived.
            foreach (var adProvider in adProviders)
                if (adProvider != null)
                    adProvider.PreloadVideo();
        }

        public void ShowVideo(string context, System.Action<bool> onVideoShown = null)
        {
            Debug.Log($"#Video# Trying to show video");

            var conf = _gameStaticModel.GetConfiguration();
            if (!conf.video_ads_enabled)
            {
                Debug.Log($"#Video# Canceling visualization. Video Ads are disabled in the config file.");
                onVideoShown?.Invoke(false);
                return;
            }

            if (IsMaxWatchedVideosReached())
            {
                Debug.Log($"#Video# Canceling visualization. Max videos reached as configured in the config file.");
                _analyticsProvider.SendEvent(
                    new VideoAdEvent(
                        VideoAdEvent.VIDEO_AD_EVENT_ACTION.MaxVideos,
                        context
                    )
                );
                onVideoShown?.Invoke(false);
                return;
            }

            _context = context;
            
            // While a video is showing, further requests return at once and their callbacks are
            // not invoked.
            if (_showingVideo)
            {
                Debug.Log($"#Video# Canceling visualization. Already showing a video.");
                return;
            }

            // Set before DoShowVideo because a refusing provider can report failure synchronously,
            // and OnVideoFailed then needs both the pending callback and the busy flag.
            _onVideoShownAction = onVideoShown;
            _showingVideo = true;

            DoShowVideo(onVideoShown);
        }

        private void DoShowVideo(System.Action<bool> onVideoShown = null)
        {
            // Server order is used when configuration listed at least one recognised provider;
            // otherwise array order.
            if (_adProvidersOrder != null && _adProvidersOrder.Length > 0)
            {
                ShowVideoInServerOrder(onVideoShown);
            } else
            {
                ShowVideoInDefaultOrder(onVideoShown);
            }
        }

        private void ShowVideoInServerOrder(System.Action<bool> onVideoShown = null)
        {
            Debug.Log($"#Video# Showing video in server order.");

            // Each configured name is looked up in adProviders and the first ShowVideo returning
            // true ends the search; providers not named in the order are never tried.
            foreach(var provider in _adProvidersOrder)
            {
                foreach (var adProvider in adProviders)
                {
                    if (adProvider == null || adProvider.AdProvider != provider)
                        continue;

                    var success = adProvider.ShowVideo();
                    if (success)
                        return;
                }
            }

            // Reached when no provider accepted; if a refusing provider already reported failure,
            // its handler cleared _showingVideo and answered, so this guard prevents a second
            // false reply.
            if (_showingVideo)
            {
                _showingVideo = false;
                onVideoShown?.Invoke(false);
            }
        }

        private void ShowVideoInDefaultOrder(System.Action<bool> onVideoShown = null)
        {
            Debug.Log($"#Video# Showing video in default order.");

            foreach (var adProvider in adProviders)
            {
                if (adProvider == null)
                    continue;

                var success = adProvider.ShowVideo();
                if (success)
                    return;
            }

            // Same guard as in server order, for the case where no provider accepted.
            if (_showingVideo)
            {
                _showingVideo = false;
                onVideoShown?.Invoke(false);
            }
        }

        /// <summary>
        /// A received video also clears _showingVideo; the first reply in a round sends Available,
        /// and the preload callback fires once and is then cleared.
        /// </summary>
        private void OnVideoReceived()
        {
            Debug.Log($"#Video# Received new video.");
            _showingVideo = false;
            _adProviderReplies += 1;

            if (!_adProviderTracked)
            {
                _adProviderTracked = true;
                _analyticsProvider.SendEvent(
                    new VideoAdEvent(
                        VideoAdEvent.VIDEO_AD_EVENT_ACTION.Available
                    )
                );
            }

            if (_onVideoReceivedAction != null)
            {
                _onVideoReceivedAction(true);
                _onVideoReceivedAction = null;
            }
        }

        private void OnVideoNotReceived()
        {
            Debug.Log($"#Video# Recived NO new video.");

            _adProviderReplies += 1;
            // E.g. with two providers, NoVideos is sent on the second not-received reply only if
            // neither reported a video; a received reply sets _adProviderTracked first and
            // suppresses it.
            if (_adProviderReplies == adProviders.Length && !_adProviderTracked)
            {
                _adProviderTracked = true;
                _analyticsProvider.SendEvent(
                    new VideoAdEvent(
                        VideoAdEvent.VIDEO_AD_EVENT_ACTION.NoVideos
                    )
                );
            }

            // During a show, lost availability fails the pending show; otherwise it answers a
            // pending preload. The preload callback is dropped afterwards in both cases.
            if (_showingVideo)
            {
                _showingVideo = false;
                if (_onVideoShownAction != null)
                {
                    _onVideoShownAction(false);
                }
            } else if (_onVideoReceivedAction != null)
            {
                _onVideoReceivedAction(false);
            }

            _onVideoReceivedAction = null;
        }

        private void OnVideoFinishes(string adProviderId, bool videoWasRewarded)
        {
            Debug.Log($"#Video# Video has finished. Rewarded: "+ videoWasRewarded);

            _showingVideo = false;

            _analyticsProvider.SendEvent(
                new VideoAdEvent(
                    VideoAdEvent.VIDEO_AD_EVENT_ACTION.Saw,
                    _context,
                    adProviderId
                )
            );

            // Every finished video counts toward the daily limit, rewarded or not.
            watchedVideos += 1;

            Debug.Log($"#Video# Preloading the next video after finishing one.");

            // The next preload starts before the show callback runs; with ads disabled or the
            // limit reached it returns at once.
            PreloadVideo();

            if (_onVideoShownAction != null)
            {
                // Passes on whether the provider saw the reward before the video closed.
                _onVideoShownAction(videoWasRewarded);
            }
        }

        /// <summary>
        /// Cancellation sends analytics with the show context and preloads again but leaves the
        /// daily count unchanged.
        /// </summary>
        private void OnVideoCanceled()
        {
            Debug.Log($"#Video# Video has been canceled by the user.");

            _showingVideo = false;

            _analyticsProvider.SendEvent(
                new VideoAdEvent(
                    VideoAdEvent.VIDEO_AD_EVENT_ACTION.Cancelled,
                    _context
                )
            );

            Debug.Log($"#Video# Preloading the next video after canceling one.");

            PreloadVideo();

            if (_onVideoShownAction != null)
            {
                _onVideoShownAction(false);
            }
        }

        /// <summary>
        /// Failure, like cancellation, leaves the count unchanged, preloads again and answers
        /// false.
        /// </summary>
        private void OnVideoFailed()
        {
            Debug.Log($"#Video# Video failed to be shown.");

            _showingVideo = false;

            Debug.Log($"#Video# Preloading the next video after failing to show the previous one.");

            PreloadVideo();

            if (_onVideoShownAction != null)
            {
                _onVideoShownAction(false);
            }
        }

        /// <summary>
        /// False once the daily limit is reached; otherwise true if any non-null provider reports a
        /// video. The ads-enabled setting is not read here.
        /// </summary>
        public bool IsVideoAvailable()
        {
            if (IsMaxWatchedVideosReached())
                return false;

            foreach (var ad in adProviders)
                if (ad != null && ad.IsVideoAvailable)
                    return true;

            return false;
        }
    }
}
