// Stand-in for the GameAnalytics service (GameAnalyticsSDK): records each event it is sent in GameAnalytics.SentEvents and logs it; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity { Debug = 1, Info, Warning, Error, Critical }
    public enum GAResourceFlowType { Source = 1, Sink }

    public class Settings
    {
        public List<string> ResourceCurrencies = new List<string>();
    }

    public static class GameAnalytics
    {
        public static Settings SettingsGA { get; } = new Settings();
        public static readonly List<string> SentEvents = new List<string>();

        static void Record(string gaEvent)
        {
            SentEvents.Add(gaEvent);
            Debug.Log("#GameAnalytics# " + gaEvent);
        }

        public static void NewDesignEvent(string eventName) => Record("design " + eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Record("design " + eventName + " = " + eventValue);
        public static void NewErrorEvent(GAErrorSeverity severity, string message) => Record("error " + severity + " " + message);
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
            Record("resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) =>
            Record("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
    }
}
