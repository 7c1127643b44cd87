/*
 * Handles App Store purchases on the Prime31 base. Initialize asks for product data right away
 * instead of waiting for a billing event. DoPurchase records the SKU, marks the purchase as in
 * process and sends a Native Started analytic. The base class's WaitForPurchase then keeps polling
 * until lastPurchaseResult leaves IN_PROCESS. The class also declares success, cancel and error
 * analytic helpers and an error-code enum.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using CodeStage.AntiCheat.ObscuredTypes;

namespace zaltanix.inapp
{
    public class NativeInAppSystemAppStore : NativeInAppSystemPrime31
    {
        /// <summary>
        /// Set by each DoPurchase call and read by the error analytic's message text.
        /// </summary>
        private string _sku;

        public override void Initialize()
        {
            base.Initialize();

            // Runs after base.Initialize, so Prime31 init and the settings needed by
            // RequestInAppsData are already in place.
            RequestInAppsData();
        }

        protected override void DoPurchase(string sku)
        {
            _sku = sku;
            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
            SendNativeInAppStartedAnalytic(sku);
        }

        /// <summary>
        /// Left empty, so the loaded product list is stored by the base and nothing more is done
        /// with it here.
        /// </summary>
        protected override void OnInAppsDataReceived(Dictionary<string, NativeInApp> products)
        {
        }

        #region Analytics

        private void SendNativeInAppStartedAnalytic(string productId)
        {
            var debugTags = new string[] {
            "InApps",
            "Native",
            "Started"
            };

            var designEvent = new DesignEvent(productId, debugTags:debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendNativeInAppSuccessAnalytic(string productId)
        {
            var debugTags = new string[] {
            "InApps",
            "Native",
            "Success"
            };

            var designEvent = new DesignEvent(productId, debugTags:debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendNativeInAppCanceledAnalytic(string productId)
        {
            var debugTags = new string[] {
            "InApps",
            "Native",
            "Canceled"
            };

            var designEvent = new DesignEvent(productId, debugTags:debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Sends two events: an Info ErrorEvent keyed FAILED_INAPP_ plus the given SKU, whose
        /// message names the SKU stored by DoPurchase, and a Native Failed DesignEvent.
        /// </summary>
        private void SendNativeInAppErrorAnalytic(string sku, EError error)
        {
            // The {1} placeholder formats the enum value, which prints its member name when the
            // code matches a defined member.
            var message = string.Format("Failed to purchase {0} with error: {1}", _sku, error);
            string key = "FAILED_INAPP_" + sku;
            var errorEvent = new ErrorEvent(key, ErrorEvent.ESeverity.Info, message);
            analyticsProvider.SendEvent(errorEvent);

            var debugTags = new string[] {
            "InApps",
            "Native",
            "Failed"
            };

            var designEvent = new DesignEvent(sku, debugTags: debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        #endregion

        #region Errors

        /// <summary>
        /// Integer codes mapped to names, with both positive and negative values. Codes not listed
        /// still convert to EError and print as their number.
        /// </summary>
        public enum EError
        {
            Unknown = 0,
            ClientInvalid = 1,
            PaymentCancelled = 2,
            PaymentInvalid = 3,
            PaymentNotAllowed = 4,
            ProductNotAvailable = 5,
            PermissionDenied = 6,
            NetworkConnectionFailed = 7,
            PermissionRevoked = 8,
            LoginCancelled = -2,
            TimedOut = -1001,
            CannotFindHost = -1003,
            CannotConnectToHost = -1004,
            NetworkConnectionLost = -1005,
            NotConnectedtoInternet = -1009,
            SecureConnectionFailed = -1200,
        }

        #endregion
    }
}
