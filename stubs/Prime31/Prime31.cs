// Stand-in for the stores and Prime31 plugins (Prime31: IAP, GoogleIAB, GoogleIABManager, GooglePurchase, GoogleCloudMessaging, EtceteraAndroid):
// billing is supported and the catalogue loads (IAP.Catalogue, or one product per requested id); every purchase answers cancelled,
// unless a test calls GoogleIAB.ForceNextPurchaseSuccessForTest(). Push registration answers a local token; the review page only logs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
        public string title;
        public string description;
        public string price;
        public float priceValue;
        public string currencySymbol;
        public string currencyCode;
    }

    public class GooglePurchase
    {
        public string orderId;
        public string productId;
        public string originalJson;
        public string signature;
    }

    public static class IAP
    {
        public static readonly List<IAPProduct> Catalogue = new List<IAPProduct>();

        public static void init(string androidPublicKey)
        {
            GoogleIABManager.ForgetDestroyed();
            Prime31Runner.Run(() => GoogleIABManager.billingSupportedEvent?.Invoke());
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidProductSkus, Action<List<IAPProduct>> completionHandler)
        {
            var products = androidProductSkus.Select(sku => Catalogue.FirstOrDefault(p => p.productId == sku)
                ?? new IAPProduct { productId = sku, title = sku, description = sku, price = "", currencySymbol = "", currencyCode = "" }).ToList();
            Prime31Runner.Run(() => completionHandler(products));
        }
    }

    public static class GoogleIAB
    {
        static bool _nextPurchasePaid;

        public static void ForceNextPurchaseSuccessForTest() => _nextPurchasePaid = true;

        public static void enableLogging(bool shouldEnable) { }

        public static void purchaseProduct(string sku)
        {
            bool paid = _nextPurchasePaid;
            _nextPurchasePaid = false;
            Debug.Log("#Store# purchase of " + sku + (paid ? " paid (test)" : " cancelled"));
            Prime31Runner.Run(() =>
            {
                if (paid) GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku, orderId = "", signature = "", originalJson = "{\"productId\":\"" + sku + "\",\"test\":true}" });
                else GoogleIABManager.purchaseFailedEvent?.Invoke("User canceled (response: 1:User Canceled)", 1);
            });
        }

        public static void consumeProduct(string sku) => Debug.Log("#Store# consumed " + sku);
    }

    public static class GoogleIABManager
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<GooglePurchase> purchaseSucceededEvent;
        public static Action<string, int> purchaseFailedEvent;

        // A new start (a test's PlayerLoop.Reset and boot) leaves the handlers of destroyed objects behind; init drops them.
        internal static void ForgetDestroyed()
        {
            billingSupportedEvent = UnityEngine.Object.Live(billingSupportedEvent); billingNotSupportedEvent = UnityEngine.Object.Live(billingNotSupportedEvent);
            purchaseSucceededEvent = UnityEngine.Object.Live(purchaseSucceededEvent); purchaseFailedEvent = UnityEngine.Object.Live(purchaseFailedEvent);
        }
    }

    public static class GoogleCloudMessaging
    {
        public static void register(string gcmSenderId)
        {
            string token = "local-" + Guid.NewGuid().ToString("N");
            Prime31Runner.Run(() => GoogleCloudMessagingManager.registrationSucceededEvent?.Invoke(token));
        }
    }

    public static class GoogleCloudMessagingManager
    {
        public static Action<string> registrationSucceededEvent;
        public static Action<string> registrationFailedEvent;
    }

    public static class EtceteraAndroid
    {
        public static void openReviewPageInPlayStore(bool openAppDetailsPage) => Debug.Log("#Store# review page opened in the Play Store");
    }

    class Prime31Runner : MonoBehaviour
    {
        static Prime31Runner _instance;
        readonly Queue<Action> _next = new Queue<Action>();

        public static void Run(Action action)
        {
            if (_instance == null)
            {
                var go = new GameObject("Prime31");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<Prime31Runner>();
            }
            _instance._next.Enqueue(action);
        }

        void Update()
        {
            for (int n = _next.Count; n > 0; n--) _next.Dequeue()();
        }
    }
}
