using UnityEngine;
using GameAnalyticsSDK;
using System.Text;
using Zenject;
using System.Text.RegularExpressions;

namespace Zaltanix.Core.Analytics
{
    /// <summary>
    /// Game Analytics analytics provider.
    /// </summary>
    public sealed class GameAnalyticsProvider : IAnalyticsProvider
    {
        /// <summary>
        /// The Analytics settings.
        /// </summary>
        [Inject]
        private AnalyticsSettings _analyticsSettings;

        #region Public methods

        /// <summary>
        /// Initialize the analytics controller.
        /// </summary>
        public void Initialize()
        {
            var currencies = GameAnalyticsSDK.GameAnalytics.SettingsGA.ResourceCurrencies;
            for (int i = 0; i < currencies.Count; i++)
            {
                if (!IsValidResourceId(currencies[i]))
                {
                    Debug.LogWarning("Resource " + currencies[i] + " has no valid format for GA. Generating a valid name.");
                    currencies[i] = GenerateValidResourceId(currencies[i]);
                }
            }
        }

		public void SetUserId(string userId)
		{
		}

        public void SetCurrencyCode(string currencyCode)
		{
		}

        /// <summary>
        /// Resumes the analytics.
        /// </summary>
        public void Resume()
        {
        }

		/// <summary>
		/// Send a specific analytics event.
		/// </summary>
		/// <returns><c>true</c>, if the event was sent correctly, <c>false</c> in otherwise.</returns>
        /// <param name="analyticsEvent">Analytics event.</param>
        public bool SendEvent(IEvent analyticsEvent)
        {
            if (!_analyticsSettings.areAnalyticsEnabled)
            {
                return true;
            }

            DesignEvent designEvent = analyticsEvent as DesignEvent;
			if (designEvent != null)
			{
				return SendDesignEvent(designEvent);
			}

            BusinessEvent businessEvent = analyticsEvent as BusinessEvent;
            if (businessEvent != null)
            {
                return SendBusinessEvent(businessEvent);
            }


            ResourceEvent resourceEvent = analyticsEvent as ResourceEvent;
            if (resourceEvent != null)
            {
                return SendResourceEvent(resourceEvent);
            }

            ErrorEvent errorEvent = analyticsEvent as ErrorEvent;
            if (errorEvent != null)
            {
                if (errorEvent.Message.Length > 8192)
                {
                    errorEvent.Message = errorEvent.Message.Substring(0, 8191);
                }
                return SendErrorEvent(errorEvent);
            }

            VideoAdEvent videoAdEvent = analyticsEvent as VideoAdEvent;
            if (videoAdEvent != null)
            {
                return SendVideoAdEvent(videoAdEvent);
            }

            return true;
        }
        #endregion            
        #region Private methods

        /// <summary>
        /// Sends the error event.
        /// </summary>
        /// <returns><c>true</c>, if error event was sent, <c>false</c> otherwise.</returns>
        /// <param name="errorEvent">Error event.</param>
        private bool SendErrorEvent(ErrorEvent errorEvent)
        {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(ToErrorSeverity(errorEvent.Severity), errorEvent.Message);
            return true;
        }

        /// <summary>
        /// Sends the design event.
        /// </summary>
        /// <returns><c>true</c>, if design event was sent successfully, <c>false</c> otherwise.</returns>
        /// <param name="designEvent">Design event.</param>
        private bool SendDesignEvent(DesignEvent designEvent)
        {
            string gaEvent = GenerateDesignEventName(designEvent);

            if(designEvent.Value.HasValue)
            {
                float value = designEvent.Value.Value;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(gaEvent, value);
            }
            else
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(gaEvent);
            }

			return true;
        }

        /// <summary>
        /// Sends the business event.
        /// </summary>
        /// <returns><c>true</c>, if business event was sent, <c>false</c> otherwise.</returns>
        /// <param name="businessEvent">Business event.</param>
        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            int gaUnitAmount = Mathf.FloorToInt((float)businessEvent.Price * 100.0f);
            string id = businessEvent.ItemId.Replace(" ", string.Empty);
            id = id.Replace("&", "And");
            GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(businessEvent.Currency, gaUnitAmount, businessEvent.ItemType, id, businessEvent.Screen, 
                businessEvent.Receipt, businessEvent.Signature);

            return true;
        }

        /// <summary>
        /// Sends the resource event.
        /// </summary>
        /// <returns><c>true</c>, if resource event was sent, <c>false</c> otherwise.</returns>
        /// <param name="resourceEvent">Resource event.</param>
        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
			GAResourceFlowType gaResourceFlowType = ToFlowType(resourceEvent.OperationType);
            string resourceType = GenerateValidResourceId(resourceEvent.ResourceType);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(gaResourceFlowType, resourceType, resourceEvent.ResourceAmount, resourceEvent.ItemType, resourceEvent.ItemId);
            return true;
        }

        /// <summary>
        /// Sends the video ad event as a design event.
        /// </summary>
        /// <returns><c>true</c>, if video ad event was sent, <c>false</c> otherwise.</returns>
        /// <param name="videoAdEvent">Video ad event.</param>
        private bool SendVideoAdEvent(VideoAdEvent videoAdEvent)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(videoAdEvent.action);

            VideoAdEvent.VIDEO_AD_EVENT_ACTION actionChoosen = videoAdEvent.action;
            if (actionChoosen == VideoAdEvent.VIDEO_AD_EVENT_ACTION.Saw)
            {
                sb.Append(":").Append(videoAdEvent.adProvider);
            }

            if (actionChoosen == VideoAdEvent.VIDEO_AD_EVENT_ACTION.Available || actionChoosen == VideoAdEvent.VIDEO_AD_EVENT_ACTION.NoVideos || actionChoosen == VideoAdEvent.VIDEO_AD_EVENT_ACTION.MaxVideos)
            {
                sb.Append(":").Append("Statistics");
            }
            else
            {
                sb.Append(":").Append(videoAdEvent.zone);
            }
            sb.Append(":");
            sb.Append(videoAdEvent.Name);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(sb.ToString());

            return true;
        }

        /// <summary>
        /// Generates the design event name.
        /// </summary>
        /// <returns>The design event name.</returns>
        /// <param name="designEvent">Design event.</param>
        private string GenerateDesignEventName(DesignEvent designEvent)
        {
            var sb = new StringBuilder();

            if(designEvent.Categories != null)
            {
                foreach(var category in designEvent.Categories)
                {
                    sb.Append(category);
                    sb.Append(":");
                }
            }

            sb.Append(designEvent.Name);

            return sb.ToString();
        }

        /// <summary>
        /// Converts a ResourceEvent.EType value to GameAnalyticsSDK.GAResourceFlowType.
        /// </summary>
        /// <returns>GAResourceFlowType value from EType value.</returns>
        /// <param name="type">ResourceEvent.EType value to cast.</param>
        private GAResourceFlowType ToFlowType(ResourceEvent.EType type)
        {
            switch (type)
            {
                case ResourceEvent.EType.Addition: return GAResourceFlowType.Source;
                case ResourceEvent.EType.Substraction: return GAResourceFlowType.Sink;
                default: throw new System.InvalidCastException("No defined cast from "+type+" to type GAResourceFlowType");
            }
        }

        /// <summary>
        /// Converts a ErrorEvent.ESeverity value to GameAnalyticsSDK.GAErrorSeverity
        /// </summary>
        /// <returns>GAErrorSeverity value from ESeverity value.</returns>
        /// <param name="severity">ErrorEvent.ESeverity value to cast.</param>
        private GAErrorSeverity ToErrorSeverity(ErrorEvent.ESeverity severity)
        {
            switch (severity)
            {
                case ErrorEvent.ESeverity.Critical: return GAErrorSeverity.Critical;
                case ErrorEvent.ESeverity.Debug: return GAErrorSeverity.Debug;
                case ErrorEvent.ESeverity.Error: return GAErrorSeverity.Error;
                case ErrorEvent.ESeverity.Info: return GAErrorSeverity.Info;
                case ErrorEvent.ESeverity.Warning: return GAErrorSeverity.Warning;
                default: return GAErrorSeverity.Error;
            }
        }

        #endregion

        #region Resources id Generation

        private static readonly Regex _regex = new Regex("^[a-zA-Z]+$");

        private static readonly Regex _cleanRegex = new Regex("[^a-zA-Z]");

        /// <summary>
        /// Determines if the resourceId is valid for GA.
        /// </summary>
        public static bool IsValidResourceId(string resourceId)
        {
            return _regex.IsMatch(resourceId);
        }

        /// <summary>
        /// Cleans up a string and creates a valid string for GA.
        /// </summary>
        public static string GenerateValidResourceId(string resourceId)
        {
            return _cleanRegex.Replace(resourceId, string.Empty);
        }

        #endregion
    }
}
