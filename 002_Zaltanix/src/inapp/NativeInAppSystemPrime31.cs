/*
 * Loads store product data through Prime31 for the shared Purchase flow. RequestInAppsData
 * collects the distinct SKUs from the game's static in-app models and requests them.
 * OnProductsDataReceived validates the reply, retrying with a growing delay on a null or empty
 * list. Otherwise it rebuilds nativeInApps, reports the store currency and hands the dictionary to
 * the subclass hook. Subclasses supply DoPurchase and OnInAppsDataReceived.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using UnityEngine;
using Zenject;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using zaltanix.corebase;

namespace zaltanix.inapp
{
    public abstract class NativeInAppSystemPrime31 : NativeInAppSystem
    {
        #region Injections

        [Inject]
        private IGameStaticModel _gameStaticModel;

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        #endregion

        #region Private variables

        /// <summary>
        /// Counts failed product-list replies in a row. It is reset by Initialize and by each valid
        /// reply.
        /// </summary>
        private int _retryCount;

        #endregion

        #region Initialization

        public override void Initialize()
        {
            base.Initialize();

            // The same settings key is passed to IAP.init for every subclass built on this base.
            Prime31.IAP.init(settings.googlePlayPublicKey);
            _retryCount = 0;
        }

        #endregion

        #region InApp Data

        public override void RequestInAppsData()
        {
            SendInAppDataRequestAnalytic();
            base.RequestInAppsData();
            // Skus is rebuilt on each request, so changes to the static model are picked up on
            // retries too.
            Skus = GenerateListOfRequiredSkus();
            // The same SKU array is passed for both product-id arguments.
            Prime31.IAP.requestProductData(Skus, Skus, OnProductsDataReceived);
        }

        private void OnProductsDataReceived(List<Prime31.IAPProduct> products)
        {
            if (!IsProductListValid(products))
            {
                Debug.Log("#InApp# Native InApp list from store sent an invalid list.");
                // The retry waits the current delay, and then the delay grows for the next one.
                // Example with delayPerAditionalRetry = 2 and no purchase made yet: _retryDelay
                // starts at 0, so the waits are 0, 2, 4 seconds. A Purchase call in between resets
                // the delay to initialRetryDelay.
                StartCoroutine(RetryRequestInAppsData(_retryDelay));
                _retryDelay += settings.delayPerAditionalRetry;
                _retryCount++;
                SendInAppDataErrorAnalytic(_retryCount);
                return;
            }

            // The retry delay is not reset here, so a later failure continues from the delay
            // already reached.
            _retryCount = 0;
            SendInAppDataReceivedAnalytic();
            Debug.Log("#InApp# Native InApp list from store sent a total of products of " + products.Count);

            areNativeInAppsLoaded = true;
            // Clearing before refilling drops products from an earlier load. A productId that
            // appears twice in one reply makes Dictionary.Add throw.
            nativeInApps.Clear();

            foreach (Prime31.IAPProduct product in products)
            {
                NativeInApp nativeInApp = new NativeInApp(
                    product.productId,
                    product.title,
                    product.description,
                    product.price,
                    product.currencySymbol,
                    product.currencyCode,
                    product.priceValue);

                nativeInApps.Add(nativeInApp.sku, nativeInApp);

                Debug.Log("#InApp# PRODUCT nativeInApp.sku: " + nativeInApp.sku + ", price: " + product.price);

                SendInAppReceivedAnalytic(product.productId);
            }

            if (nativeInApps.Count > 0)
            {
                // The currency is taken from the first product in the store's list and is applied
                // only when it is exactly three characters long.
                var currencyCode = products[0].currencyCode;
                if (!string.IsNullOrEmpty(currencyCode) && currencyCode.Length == 3)
                {
                    analyticsProvider.SetCurrencyCode(currencyCode);
                }
            }

            // The subclass hook receives the same dictionary instance the base keeps, not a copy.
            OnInAppsDataReceived(nativeInApps);
        }

        protected abstract void OnInAppsDataReceived(Dictionary<string, NativeInApp> products);

        /// <summary>
        /// Only a null or empty list counts as invalid and triggers a retry. A shorter list, or one
        /// missing required SKUs, is accepted after warnings and Debug ErrorEvents are sent.
        /// </summary>
        private bool IsProductListValid(List<Prime31.IAPProduct> products)
        {
            if (products == null)
            {
                return false;
            }

            if (products.Count == 0)
            {
                return false;
            }

            // Example: 5 required SKUs and 3 products received gives the "Required: 5 Received: 3"
            // warning, and the list is still accepted.
            if (products.Count < Skus.Length)
            {
                string message = "#InApp# Product list has fewer elements than required SKUs found in InApps defined in the GameStatic. "+
                             "Required: " + Skus.Length + " Received: " + products.Count;
                Debug.LogWarning(message);
                var errorEvent = new ErrorEvent("INAPP_LIST_INVALID", ErrorEvent.ESeverity.Debug, message);
                _analyticsProvider.SendEvent(errorEvent);
            }

            foreach (string sku in Skus)
            {
                if (!HasProduct(sku, products))
                {
                    var message = "SKU " + sku + " in the GameStaticModel has no native InApp with that SKU defined in the platform store.";
                    Debug.LogError("#InApp# " + message);
                    string key = "SKU_MISSING_INAPP";
                    var errorEvent = new ErrorEvent(key, ErrorEvent.ESeverity.Debug, message);
                    _analyticsProvider.SendEvent(errorEvent);
                }
            }

            return true;
        }

        bool HasLocalSku(string productId)
        {
            foreach (string localSku in Skus)
            {
                if (localSku == productId)
                {
                    return true;
                }
            }

            return false;
        }

        private bool HasInApp(string sku)
        {
            foreach (NativeInApp nativeInApp in nativeInApps.Values)
            {
                if (nativeInApp.sku == sku)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search with exact, case-sensitive string equality on productId.
        /// </summary>
        private bool HasProduct(string sku, List<Prime31.IAPProduct> products)
        {
            foreach (var product in products)
            {
                if (product.productId == sku)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Static in-app entries whose lookup returns null are skipped. Entries that map to a SKU
        /// already collected are added once, in first-seen order. For example, two entries sharing
        /// one store SKU produce a single array element.
        /// </summary>
        private string[] GenerateListOfRequiredSkus()
        {
            List<string> skus = new List<string>();

            var inApps = _gameStaticModel.InApps;
            foreach (var originalSku in inApps)
            {
                InAppStaticModel inApp = _gameStaticModel.GetInApp(originalSku);
                if (inApp == null)
                {
                    continue;
                }

                if (skus.Contains(inApp.sku))
                {
                    continue;
                }
                skus.Add(inApp.sku);
            }

            return skus.ToArray();
        }

        #endregion

        #region Analytics

        private void SendInAppDataRequestAnalytic()
        {
            var debugTags = new string[] {
            "InApps",
            "Data",
            };

            var designEvent = new DesignEvent("REQUESTED", debugTags:debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendInAppDataReceivedAnalytic()
        {
            var debugTags = new string[] {
            "InApps",
            "Data",
            };

            var designEvent = new DesignEvent("RECEIVED_OK", debugTags:debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendInAppReceivedAnalytic(string productId)
        {
            var debugTags = new string[] {
            "InApps",
            "Data",
            };

            var designEvent = new DesignEvent(productId, debugTags:debugTags);
            analyticsProvider.SendEvent(designEvent);
        }

        private void SendInAppDataErrorAnalytic(int tryCount)
        {
        }

        #endregion
    }
}
