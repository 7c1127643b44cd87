using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    [CreateAssetMenu(fileName = "AnalyticsSettings", menuName = "Zaltanix/Analytics Settings")]
    public class AnalyticsSettings : ScriptableObject
    {
        [SerializeField] protected bool _areAnalyticsEnabled = true;
        [SerializeField] protected bool _areTestPurchaseAnalyticsEnabled = false;

        public bool areAnalyticsEnabled { get { return _areAnalyticsEnabled; } }
        public bool areTestPurchaseAnalyticsEnabled { get { return _areTestPurchaseAnalyticsEnabled; } }
    }
}
