using UnityEngine;

namespace zaltanix.inapp
{
    [CreateAssetMenu(fileName = "InAppSettings", menuName = "Zaltanix/InApp Settings")]
    public class InAppSettings : ScriptableObject
    {
        public string googlePlayPublicKey;
        public bool enableLibraryLogs;
        [Tooltip("Seconds before retrying to load the in-apps the first time")]
        public float initialRetryDelay = 1f;
        [Tooltip("Seconds added to the delay on each further retry")]
        public float delayPerAditionalRetry = 1f;
        public int maxPurchaseTries = 3;
    }
}
