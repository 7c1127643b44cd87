/*
 * Base class for ad network adapters driven by VideoAdSystem. Zenject's IInitializable and
 * IDisposable let a container call Initialize and Dispose, while subclasses implement showing,
 * preloading and availability. The system hands in its handlers through SetCallbacks, and
 * subclasses invoke the stored delegates as network events arrive.
 */
using System;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
    public abstract class VideoAdProvider : MonoBehaviour, IVideoAdProvider, IInitializable, IDisposable
    {
        #region Properties
        /// <summary>
        /// Set by subclasses to name their network; VideoAdSystem matches it against the configured
        /// order.
        /// </summary>
        public EProvider AdProvider { get; protected set; }
        #endregion

        #region Abstract properties
        public abstract string UserId { set; }

        public abstract bool IsVideoAvailable { get; protected set; }

        #endregion

        #region Private variables
        protected Action OnVideoReceivedAction;
        protected Action OnVideoNotReceivedAction;
        /// <summary>
        /// The finished callback receives the provider name and whether the video was rewarded.
        /// </summary>
        protected Action<string, bool> OnVideoFinishedAction;
        protected Action OnVideoCanceledAction;
        protected Action OnVideoPlaybackFailed;
        #endregion

        #region Abstract methods
        public abstract void Initialize();

        public abstract void Dispose();

        public abstract void PreloadVideo();

        public abstract bool ShowVideo();
        #endregion

        #region Methods
        public void SetCallbacks(Action adReceivedCallback, Action adNotReceivedCallback,
                                 Action<string, bool> adFinishedCallback,
                                 Action adDismissedCallback,
                                 Action adFailedToRenderCallback)
        {
            OnVideoReceivedAction = adReceivedCallback;
            OnVideoNotReceivedAction = adNotReceivedCallback;
            OnVideoFinishedAction = adFinishedCallback;
            OnVideoCanceledAction = adDismissedCallback;
            OnVideoPlaybackFailed = adFailedToRenderCallback;
        }
        #endregion
    }
}
