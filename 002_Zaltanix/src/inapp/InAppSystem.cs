/*
 * Runs a store in-app purchase end to end: the native store purchase, a server call that records
 * the receipt, an optional server check of the returned transaction id, and analytics. Purchase
 * keeps one caller callback, either the legacy PURCHASE_RESULT delegate or the newer CallInApp
 * one, and CommonPurchase hands the sku to the native system with OnPurchaseFinished as its
 * callback. A native success goes on to RequestInApp. Other native results, and every server
 * reply, end in a CallPurchaseEvent overload, which re-enables the inactivity check and reports to
 * the caller. While LastPurchaseResult is IN_PROCESS, Purchase does nothing.
 */
using System;
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Core.Analytics;
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
    public class InAppSystem : MonoBehaviour, IInAppSystem, IInitializable
    {
        /// <summary>
        /// Server error codes for the transaction check. VerifyInApp casts any reply error code to
        /// this enum, so a code without a name here still passes through and prints as its number.
        /// </summary>
        public enum EServerCheckError
        {
            NotFound = 800,
            InvalidReceipt = 803
        }

        /// <summary>
        /// Values of CallInApp.result. CallPurchaseEvent(CallInApp) maps them to PURCHASE_RESULT,
        /// and OnPurchaseFinished writes the CANCEL or ERROR value into a locally resolved call
        /// when the native purchase fails.
        /// </summary>
        private const int RESULT_CANCEL = -1;
        private const int RESULT_SUCCESS = 1;
        private const int RESULT_ERROR = 2;

        [Inject]
        private INativeInAppSystem _nativeInAppSystem;

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        [Inject]
        private RestartManager _restartManager;

        [Inject]
        private AnalyticsSettings _analyticsSettings;

        /// <summary>
        /// At most one of these two callbacks is non-null at a time: each Purchase overload sets
        /// its own and clears the other. The paths below check both to choose which
        /// CallPurchaseEvent overload to call.
        /// </summary>
        private OnPurchase _purchaseFinishedAction;
        private OnPurchaseEnds _onPurchaseEnds;

        /// <summary>
        /// Analytics context from the caller; it becomes the first path element of the design event
        /// and the context of the business and resource events.
        /// </summary>
        private string _context;
        public PURCHASE_RESULT LastPurchaseResult { get; protected set; }
        public InAppStaticModel InApp { get; protected set; }

        [Obsolete("Purchase(InAppStaticModel, string, OnPurchase) method is deprecated, please use Purchase(InAppStaticModel, string, OnPurchaseEnds) instead.")]
        public void Purchase(InAppStaticModel inApp, string context, OnPurchase purchaseFinishedAction)
        {
            // If a purchase is still waiting for its result, this call returns at once and its
            // callback is never called.
            if (LastPurchaseResult == PURCHASE_RESULT.IN_PROCESS) { return; }

            _purchaseFinishedAction = purchaseFinishedAction;
            _onPurchaseEnds = null;
            CommonPurchase(inApp, context);
        }

        public void Purchase(InAppStaticModel inApp, string context, OnPurchaseEnds onPurchaseEnds)
        {
            if (LastPurchaseResult == PURCHASE_RESULT.IN_PROCESS) { return; }

            _onPurchaseEnds = onPurchaseEnds;
            _purchaseFinishedAction = null;
            CommonPurchase(inApp, context);
        }

        private void CommonPurchase(InAppStaticModel inApp, string context)
        {
            // InApp and _context are set before the loaded check, so the error path below and all
            // later callbacks read this purchase's data.
            InApp = inApp;
            _context = context;

            // When native products are not loaded, OnPurchaseFinished(ERROR) reports the failure
            // at once. No native purchase or checkout event happens, and the inactivity check is
            // never turned off.
            if (!_nativeInAppSystem.areNativeInAppsLoaded)
            {
                LastPurchaseResult = PURCHASE_RESULT.ERROR;
                OnPurchaseFinished(PURCHASE_RESULT.ERROR);
                return;
            }

            LastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
            // The inactivity check stays off while the store purchase runs; CallPurchaseEvent
            // turns it back on when the result is reported.
            _restartManager.isInactivityCheckDisabled = true;
            TrackCheckoutInitiated();
            _nativeInAppSystem.Purchase(InApp.sku, OnPurchaseFinished);
        }

        private void TrackCheckoutInitiated()
        {
            // Price and currency come from the native product looked up by sku, so the sku must be
            // among the loaded native products.
            NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[InApp.sku];
            CheckoutInitiatedEvent @event = new CheckoutInitiatedEvent(InApp.code, InApp.id, nativeInApp.priceValue, nativeInApp.currencyCode);
            _analyticsProvider.SendEvent(@event);
        }

        /// <summary>
        /// Callback from the native store. Results other than SUCCESS are reported right away with
        /// no server call; only SUCCESS goes on to RequestInApp.
        /// </summary>
        private void OnPurchaseFinished(PURCHASE_RESULT result)
        {
            if (result != PURCHASE_RESULT.SUCCESS)
            {
                if(_onPurchaseEnds != null)
                {
                    // The newer callback expects a CallInApp, so one is resolved from the scene
                    // container only to carry the result code; it is never sent to the server.
                    SceneContext myContext = GameObject.FindObjectOfType<SceneContext>();
                    DiContainer myContainer = myContext.Container;
                    CallInApp callInAppFailed = myContainer.Resolve<CallInApp>();
                    if(result == PURCHASE_RESULT.CANCEL)
                    {
                        callInAppFailed.result = RESULT_CANCEL;
                    }
                    else
                    {
                        callInAppFailed.result = RESULT_ERROR;
                    }

                    CallPurchaseEvent(callInAppFailed);
                }
                
                if(_purchaseFinishedAction != null)
                {
                    // The legacy callback gets the native system's own lastPurchaseResult, not the
                    // result passed to this method.
                    CallPurchaseEvent(_nativeInAppSystem.lastPurchaseResult);
                }

                return;
            }

            RequestInApp();
        }

        /// <summary>
        /// Sends the receipt and price data of the bought product to the server. The container is
        /// found through the scene's SceneContext at call time, so one must exist in the scene.
        /// </summary>
        private void RequestInApp()
        {
            SceneContext myContext = GameObject.FindObjectOfType<SceneContext>();
            DiContainer myContainer = myContext.Container;

            CallInApp call = myContainer.Resolve<CallInApp>();
            call.inApp = InApp.id;
            call.receipt = _nativeInAppSystem.receipt;

            NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[InApp.sku];
            call.Idfa = GetIDFA();
            // Quantity carries the numeric price as text, and QuantityStrign carries the store's
            // display price string.
            call.Quantity = nativeInApp.priceValue.ToString();
            call.QuantityStrign = nativeInApp.price;
            call.CurrencyCode = nativeInApp.currencyCode;
            call.PackName = InApp.id;

            // The signature is attached only when the native system has a non-empty one; otherwise
            // key keeps whatever the resolved call had.
            if (!String.IsNullOrEmpty(_nativeInAppSystem.signature))
            {
                call.key = _nativeInAppSystem.signature;
            }

            call.Call(
                (CallBase reply) =>
                {
                    // Unless the account is a test account with test-purchase analytics turned
                    // off, VerifyInApp checks the reply's tid and sends the purchase analytics
                    // only if that check passes. Test accounts with those analytics off skip the
                    // check and send the events directly. In both cases the caller is notified
                    // straight after, without waiting for the check.
                    bool testProducts = _nativeInAppSystem.isTestAccount;
                    if (!testProducts || _analyticsSettings.areTestPurchaseAnalyticsEnabled)
                    {
                        CallInApp realCall = reply as CallInApp;
                        string tid = realCall.tid;
                        VerifyInApp(tid, myContainer);
                    }
                    else
                    {
                        SendEventsToAnalytics();
                    }
                    
                    // The legacy callback is always told SUCCESS here. The newer one receives the
                    // reply, and the reply's result field decides LastPurchaseResult.
                    if(_purchaseFinishedAction != null)
                    {
                        CallPurchaseEvent(PURCHASE_RESULT.SUCCESS);
                    }
                    
                    if(_onPurchaseEnds != null)
                    {
                        CallPurchaseEvent(reply as CallInApp);
                    }
                },
                (CallBase reply) =>
                {
                    if(_purchaseFinishedAction != null)
                    {
                        CallPurchaseEvent(PURCHASE_RESULT.ERROR);
                    }
                    
                    if(_onPurchaseEnds != null)
                    {
                        CallPurchaseEvent(reply as CallInApp);
                    }
                }
            );
        }

        /// <summary>
        /// Reads the Android advertising id through JNI calls to the Google Play services
        /// AdvertisingIdClient. If limit-ad-tracking is on, the id is empty, or any of the Java
        /// calls throws, it returns SystemInfo.deviceModel instead.
        /// </summary>
        public static string GetIDFA()
        {
            string id = string.Empty;
            string advertisingId = string.Empty;
            bool limitAdTrackingEnabled = false;
            try
            {
                AndroidJavaClass client = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject clientActivity = client.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass UnityAdvertisingClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
                AndroidJavaObject UnityAdvertisingInfo = UnityAdvertisingClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", clientActivity);
                advertisingId = UnityAdvertisingInfo.Call<string>("getId").ToString();
                limitAdTrackingEnabled = UnityAdvertisingInfo.Call<bool>("isLimitAdTrackingEnabled");
                if (limitAdTrackingEnabled || string.IsNullOrEmpty(advertisingId))
                {
                    id = SystemInfo.deviceModel;
                }
                else
                {
                    id = advertisingId;
                }
            }
            catch (Exception)
            {
                id = SystemInfo.deviceModel;
            }

            return id;
        }

        /// <summary>
        /// Asks the server whether the transaction id is valid and sends design events when the
        /// check starts, succeeds or fails. SendEventsToAnalytics runs only for a successful reply
        /// with v set; a successful reply with v false sends only the success event.
        /// </summary>
        private void VerifyInApp(string tid, DiContainer container)
        {
            SendServerCheckStartedAnalytic(InApp);

            CallTestTid callTestTid = container.Resolve<CallTestTid>();
            callTestTid.tid = tid;
            callTestTid.Call(
                (CallBase reply) =>
                {
                    SendServerCheckSuccessAnalytic(InApp);

                    if (callTestTid.v)
                    {
                        SendEventsToAnalytics();
                    }
                },
                OnFail);

            // Local function used as the failure callback above; C# lets it be referenced before
            // its declaration.
            void OnFail(CallBase reply)
            {
                // Example: an error code of 803 becomes InvalidReceipt, while an unlisted code
                // such as 500 has no name, and ToString yields "500".
                EServerCheckError errorCode = (EServerCheckError)(reply.errorCode);
                SendServerCheckFailedAnalytic(InApp, errorCode);
            }
        }

        [Obsolete("CallPurchaseEvent(PURCHASE_RESULT) method is deprecated, please use CallPurchaseEvent(CallInApp) instead.")]
        private void CallPurchaseEvent(PURCHASE_RESULT purchaseResult)
        {
            // Turns the inactivity check back on and stores the result. Storing any value other
            // than IN_PROCESS lets the next Purchase through.
            _restartManager.isInactivityCheckDisabled = false;

            LastPurchaseResult = purchaseResult;

            if (_purchaseFinishedAction != null)
            {
                _purchaseFinishedAction(LastPurchaseResult);
            }
        }

        private void CallPurchaseEvent(CallInApp call)
        {
            _restartManager.isInactivityCheckDisabled = false;

            // A result outside the three constants leaves LastPurchaseResult as it was, which
            // after a started purchase is IN_PROCESS.
            switch (call.result)
            {
                case RESULT_CANCEL:
                    LastPurchaseResult = PURCHASE_RESULT.CANCEL;
                    break;
                case RESULT_SUCCESS:
                    LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
                    break;
                case RESULT_ERROR:
                    LastPurchaseResult = PURCHASE_RESULT.ERROR;
                    break;
            }

            if(_onPurchaseEnds != null)
            {
                _onPurchaseEnds(call);
            }
        }

        #region SEND PURCHASE EVENTS
        /// <summary>
        /// Sends three kinds of events: a design event under the path {context, "InApp"}, a
        /// business event with price, receipt and signature, and one resource addition per granted
        /// resource.
        /// </summary>
        private void SendEventsToAnalytics()
        {
            // inside design event
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string[] path = new string[] { _context, "InApp" };
            DesignEvent inAppEvent = new DesignEvent(InApp.id, parameters, path);
            _analyticsProvider.SendEvent(inAppEvent);

            // business event
            NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[InApp.sku];
            BusinessEvent bEvent = new BusinessEvent(InApp.code,
                                                     InApp.id,
                                                     nativeInApp.priceValue,
                                                     nativeInApp.price,
                                                     nativeInApp.currencyCode,
                                                     _context,
                                                     _nativeInAppSystem.receipt,
                                                     _nativeInAppSystem.signature);
            _analyticsProvider.SendEvent(bEvent);

            // receive resources by in app event
            int resourceCount = InApp.GetResourcesCount();
            for (int i = 0; i < resourceCount; ++i)
            {
                string currency = InApp.GetResourceType(i);
                int amount = InApp.GetResourceAmount(i);

                // Resource slots with an amount below 1, an empty type or the type "-" are
                // skipped. Example: slots (gems, 100), (-, 5) and (coins, 0) send one event, for
                // 100 gems.
                if (amount < 1) { continue; }

                if (String.IsNullOrEmpty(currency)) { continue; }
                if (currency == "-") { continue; }

                ResourceEvent rEvent = new ResourceEvent(ResourceEvent.EType.Addition, _context, InApp.id, amount, currency);
                _analyticsProvider.SendEvent(rEvent);
            }
        }
        #endregion

        #region SERVER CHECK ANALYTICS
        private void SendServerCheckStartedAnalytic(InAppStaticModel inApp)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string[] path = new string[] { "InApps", "Server", "Started" };
            DesignEvent designEvent = new DesignEvent(inApp.id, parameters, path);
            _analyticsProvider.SendEvent(designEvent);
        }

        private void SendServerCheckSuccessAnalytic(InAppStaticModel inApp)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string[] path = new string[] { "InApps", "Server", "Success" };
            DesignEvent designEvent = new DesignEvent(inApp.id, parameters, path);
            _analyticsProvider.SendEvent(designEvent);
        }

        private void SendServerCheckFailedAnalytic(InAppStaticModel inApp, EServerCheckError error)
        {
            // The design event carries the error name as a parameter and is followed by an
            // Info-severity error event named the same way.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "error:", error.ToString() }
            };
            string[] path = new string[] { "InApps", "Server", "Failed" };
            DesignEvent designEvent = new DesignEvent(inApp.id, parameters, path);
            _analyticsProvider.SendEvent(designEvent);

            ErrorEvent errorEvent = new ErrorEvent(error.ToString(), ErrorEvent.ESeverity.Info, "Failed to check InApp purchase of " + inApp.id + " with the server.");
            _analyticsProvider.SendEvent(errorEvent);
        }
        #endregion

        /// <summary>
        /// Zenject calls this at startup; setting SUCCESS means the IN_PROCESS guard in Purchase
        /// starts open.
        /// </summary>
        public void Initialize()
        {
            LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
        }
    }
}
