/*
 * Runs a store purchase through one shared result field. Purchase resets the attempt state and
 * passes the SKU to ForcePurchase. ForcePurchase calls the platform-specific DoPurchase and starts
 * WaitForPurchase, which polls lastPurchaseResult every frame. Subclasses move that result out of
 * IN_PROCESS. On ERROR the purchase is retried up to the configured limit; otherwise an outcome
 * analytic is sent, the restart manager's minimized check is switched back on, and the caller's
 * callback gets the result. Initialize must run before Purchase, because settings is resolved
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Analytics;
using Zenject;
using CodeStage.AntiCheat.ObscuredTypes;
using zaltanix.kernel;
using Zaltanix.Frameworks.Assertion.Systems;

namespace zaltanix.inapp
{
    public abstract class NativeInAppSystem : MonoBehaviour, INativeInAppSystem
    {
        #region Public properties

        [HideInInspector]
        public InAppSettings settings { get; protected set; }
        public Dictionary<string, NativeInApp> nativeInApps { get; protected set; }
        public bool areNativeInAppsLoaded { get; protected set; }
        /// <summary>
        /// Shared between the subclasses' DoPurchase and store handlers, which write it, and
        /// WaitForPurchase, which reads it. While it is IN_PROCESS, Purchase ignores new requests.
        /// </summary>
        public PURCHASE_RESULT lastPurchaseResult { get; protected set; }
        public string receipt { get; protected set; }
        public string signature { get; protected set; }
        public string[] Skus { get; protected set; }
        public ObscuredBool isTestAccount { get; protected set; }

        #endregion

        #region Private variables

        /// <summary>
        /// Attempts made for the current Purchase call. Purchase resets it and each ForcePurchase
        /// adds one.
        /// </summary>
        private int _tries = 0;
        private string _lastPurchaseSku = "";
        /// <summary>
        /// Also used by NativeInAppSystemPrime31 as the delay before re-requesting product data, so
        /// a Purchase call resets that delay to initialRetryDelay as well.
        /// </summary>
        protected float _retryDelay = 0f;
        private Coroutine _waitForPurchaseCoroutine;
        private OnPurchase _purchaseCallback;

        #endregion

        #region Injections

        [Inject]
        private RestartManager _restartManager;

        [Inject]
        protected IAnalyticsProvider analyticsProvider;

        #endregion

        #region Initialization

        /// <summary>
        /// Resolves its dependencies from the ProjectContext container only on the first call,
        /// while nativeInApps is still null. That overwrites the injected analyticsProvider. Later
        /// calls keep the existing dictionary and settings and only reset the purchase result.
        /// </summary>
        public virtual void Initialize()
        {
            Debug.Log("#InApp# Initialize");

            if (nativeInApps == null)
            {
                DiContainer diContainer = ProjectContext.Instance.Container;
                settings = diContainer.Resolve<InAppSettings>();
                analyticsProvider = diContainer.Resolve<IAnalyticsProvider>();
                nativeInApps = new Dictionary<string, NativeInApp>();
            }

            // Starting at ERROR rather than IN_PROCESS lets the first Purchase pass its guard.
            lastPurchaseResult = PURCHASE_RESULT.ERROR;
        }

        #endregion

        #region InApp Data

        public virtual void RequestInAppsData()
        {
            Debug.Log("#InApp# RequestInAppsData");
            // The base only clears the loaded flag. The Prime31 subclass sets it back to true once
            // a non-empty product list arrives.
            areNativeInAppsLoaded = false;
        }

        #endregion

        #region Purchase

        /// <summary>
        /// The overrides shown set lastPurchaseResult to IN_PROCESS or to a final value before
        /// returning. WaitForPurchase reads whatever value is there when it starts, so a value left
        /// over from an earlier purchase would end the wait at once.
        /// </summary>
        protected abstract void DoPurchase(string productId);

        public void Purchase(string sku, OnPurchase newPurchaseCallback)
        {
            // A second request while one is pending is dropped without calling its callback.
            if (lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS)
            {
                return;
            }

            SendInAppPurchaseStartAnalytic(sku);
            _purchaseCallback = newPurchaseCallback;
            _tries = 0;
            // Only the delay is reset here. The attempt limit comes from settings.maxPurchaseTries
            // in WaitForPurchase.
            _retryDelay = settings.initialRetryDelay;
            _lastPurchaseSku = sku;
            ForcePurchase(sku);
        }

        protected IEnumerator RetryRequestInAppsData(float time)
        {
            yield return new WaitForSeconds(time);
            RequestInAppsData();
        }

        /// <summary>
        /// Retries come back through here as well, so the counter, the disabled minimized check and
        /// the Try analytic apply to every attempt, not only the first.
        /// </summary>
        protected void ForcePurchase(string productId)
        {
            Debug.Log("ForcePurchase productId: " + productId);
            _tries++;
            _restartManager.isMinimizedCheckDisabled = true;

            SendInAppPurchaseTryAnalytic(productId, _tries);
            DoPurchase(productId);
            // Stopping any tracked waiter before starting a new one keeps at most one
            // WaitForPurchase coroutine referenced in _waitForPurchaseCoroutine.
            StopWaitForPurchase();
            // StartCoroutine runs the body up to its first yield straight away. If DoPurchase
            // already set a final result, the outcome analytics and the callback run before
            // ForcePurchase returns.
            _waitForPurchaseCoroutine = StartCoroutine(WaitForPurchase());
        }

        private IEnumerator WaitForPurchase()
        {
            while (lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS)
            {
                yield return null;
            }

            // CANCEL is never retried. Example with maxPurchaseTries = 2: attempt 1 fails, 1 <= 2,
            // so it retries; attempt 2 fails, 2 <= 2, so it retries; attempt 3 fails, 3 <= 2 is
            // false, so the Failed analytic and the callback follow. That makes maxPurchaseTries +
            // 1 attempts in total.
            var shouldRetryPurchase = lastPurchaseResult == PURCHASE_RESULT.ERROR && _tries <= settings.maxPurchaseTries;
            if (shouldRetryPurchase)
            {
                ForcePurchase(_lastPurchaseSku);
            }
            else
            {
                // IN_PROCESS cannot reach this point, and any result other than these three sends
                // no outcome analytic.
                switch (lastPurchaseResult)
                {
                    case PURCHASE_RESULT.SUCCESS:
                        SendInAppPurchaseSuccessAnalytic(_lastPurchaseSku);
                        break;
                    case PURCHASE_RESULT.ERROR:
                        SendInAppPurchaseFailedAnalytic(_lastPurchaseSku);
                        break;
                    case PURCHASE_RESULT.CANCEL:
                        SendInAppPurchaseCanceledAnalytic(_lastPurchaseSku);
                        break;
                }

                Debug.Log("purchase receipt: " + receipt + ", key: " + signature);

                // The restart manager's minimized check is turned back on one frame after the
                // purchase ends, not within this frame.
                StartCoroutine(WaitAndEnableMinimizedCheck());
                if (_purchaseCallback != null)
                {
                    // The callback fires once per Purchase call, with the final result only.
                    // Intermediate retries never call it.
                    _purchaseCallback(lastPurchaseResult);
                }
            }

            Debug.Log("Purchase finished");
        }

        private IEnumerator WaitAndEnableMinimizedCheck()
        {
            yield return null;
            _restartManager.isMinimizedCheckDisabled = false;
        }

        private void StopWaitForPurchase()
        {
            if (_waitForPurchaseCoroutine != null)
            {
                StopCoroutine(_waitForPurchaseCoroutine);
                _waitForPurchaseCoroutine = null;
            }
        }

        #endregion

        #region Analytics

        private void SendInAppPurchaseStartAnalytic(string sku)
        {
            // Each of these helpers sends one DesignEvent named by the SKU, with the SKU as a
            // parameter. Only the last debug tag differs between them.
            var debugTags = new string[]
            {
                "InApps",
                "Client",
                "Start"
            };

            var parameters = new Dictionary<string, string>()
            {
                { "sku", sku }
            };

            var designEvent = new DesignEvent(sku, parameters, debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendInAppPurchaseTryAnalytic(string sku, int tries)
        {
            var debugTags = new string[]
            {
                "InApps",
                "Client",
                "Try"
            };

            // Carries the attempt number, counting from 1, so retries of one purchase can be told
            // apart.
            var parameters = new Dictionary<string, string>()
            {
                { "sku", sku },
                { "tries", tries.ToString() },
            };

            var designEvent = new DesignEvent(sku, parameters, debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendInAppPurchaseSuccessAnalytic(string sku)
        {
            var debugTags = new string[]
            {
                "InApps",
                "Client",
                "Success"
            };

            var parameters = new Dictionary<string, string>()
            {
                { "sku", sku }
            };

            var designEvent = new DesignEvent(sku, parameters, debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendInAppPurchaseFailedAnalytic(string sku)
        {
            var debugTags = new string[]
            {
                "InApps",
                "Client",
                "Failed"
            };

            var parameters = new Dictionary<string, string>()
            {
                { "sku", sku }
            };

            var designEvent = new DesignEvent(sku, parameters, debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendInAppPurchaseCanceledAnalytic(string sku)
        {
            var debugTags = new string[]
            {
                "InApps",
                "Client",
                "Canceled"
            };

            var parameters = new Dictionary<string, string>()
            {
                { "sku", sku }
            };

            var designEvent = new DesignEvent(sku, parameters, debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        #endregion
    }
}
