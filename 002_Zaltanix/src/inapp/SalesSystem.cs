/*
 * Buys sale offers and keeps the local sale list in step with the server. Purchase chains three
 * asynchronous stages, each with success and failure callbacks: the native store purchase of the
 * sale's product, a server call that buys the sale with the receipt, and a server check of the
 * returned transaction id. A failure at any stage records an EError, sends failure analytics and
 * calls onFailure once. Refresh and the server purchase both rebuild the sales warehouse, first
 * removing every sale when the server reports none.
 */
using System;
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Funnel;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using zaltanix.corebase.user;
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
    public class SalesSystem : ISalesSystem, IInitializable
    {
        /// <summary>
        /// Records which stage of the last Purchase failed; NONE after a full success.
        /// </summary>
        public enum EError
        {
            NONE = 0,
            INVALID_TOKEN = 1,
            NATIVE_CANCELED = 2,
            NATIVE_ERROR = 3,
            SERVER_ERROR = 4,
        }

        [Inject] private CallTestTid.Factory _testInAppFactory;
        [Inject] private CallRefreshSales.Factory _refreshFactory;
        [Inject] private CallPurchaseSale.Factory _purchaseSaleFactory;
        [Inject] private SaleFactory _saleFactory;
        [Inject] private IWarehouse<ISale> _salesWarehouse;
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject] private IAnalyticsProvider _analyticsProvider;
        [Inject] private AnalyticsSettings _analyticsSettings;
        [Inject] private RestartManager _restartManager;
        [Inject] private INativeInAppSystem _nativeInAppSystem;
        [Inject(Id = "localplayer")] private UserModel _userModel;
        [Inject] private FunnelSystem _funnelSystem;

        public EError LastOperationError { get; private set; }
        /// <summary>
        /// Error code of the last failed server reply. Refresh also stores it on success, but a
        /// successful sale purchase or token check leaves it unchanged.
        /// </summary>
        public int LastServerErrorCode { get; private set; }

        /// <summary>
        /// If the sale id is not in the warehouse, onFailure runs at once, without touching
        /// LastOperationError or sending analytics. Otherwise the error state is reset and the
        /// stages run in order, each started only from the success callback of the one before.
        /// </summary>
        public void Purchase(string id, Action<CallPurchaseSale> onSuccess, Action onFailure)
        {
            ISale sale = _salesWarehouse.Find(id);
            if (sale == null)
            {
                onFailure();
                return;
            }

            LastOperationError = EError.NONE;
            LastServerErrorCode = 0;
            PurchaseInAppInDevice(sale.InApp,
                                  () =>
                                  {
                                      PurchaseSaleInServer(sale,
                                                           (CallPurchaseSale purchase) =>
                                                           {
                                                               CheckInAppPurchaseValidity(purchase.tid,
                                                                                          () =>
                                                                                          {
                                                                                              LastOperationError = EError.NONE;
                                                                                              SendPurchaseAnalytic(sale);
                                                                                              onSuccess(purchase);
                                                                                          },
                                                                                          () =>
                                                                                          {
                                                                                              LastOperationError = EError.INVALID_TOKEN;
                                                                                              SendPurchaseFailedAnalytic(sale, LastOperationError);
                                                                                              onFailure();
                                                                                          });
                                                           },
                                                           () =>
                                                           {
                                                               LastOperationError = EError.SERVER_ERROR;
                                                               SendPurchaseFailedAnalytic(sale, LastOperationError);
                                                               onFailure();
                                                           });
                                  },
                                  (bool canceled) =>
                                  {
                                      // The native stage reports whether the player cancelled. A
                                      // cancel is logged as a design event; any other native
                                      // failure is logged as an error event.
                                      LastOperationError = canceled ? EError.NATIVE_CANCELED : EError.NATIVE_ERROR;
                                      SendPurchaseFailedAnalytic(sale, LastOperationError);
                                      onFailure();
                                  });
        }

        /// <summary>
        /// Fetches the current sales from the server. When the reply says there are no sales, every
        /// sale id is removed from the dynamic model; in both cases the warehouse is rebuilt before
        /// onSuccess.
        /// </summary>
        public void Refresh(Action onSuccess, Action onFailure)
        {
            CallRefreshSales call = _refreshFactory.Create();
            call.Call(
                (CallBase reply) =>
                {
                    LastServerErrorCode = reply.errorCode;
                    CallRefreshSales callRealReply = reply as CallRefreshSales;
                    if (callRealReply.noSales)
                    {
                        // Ids are copied to a list first so that the removals run only after the
                        // enumeration of Sales has finished.
                        List<string> salesToRemove = new List<string>();
                        foreach (string saleId in _gameDynamicModel.Sales)
                        {
                            salesToRemove.Add(saleId);
                        }

                        for (int i = 0; i < salesToRemove.Count; i++)
                        {
                            _gameDynamicModel.RemoveSale(salesToRemove[i]);
                        }
                    }
                    RefreshWarehouses();

                    onSuccess();
                },
                (CallBase reply) =>
                {
                    LastServerErrorCode = reply.errorCode;
                    onFailure();
                }
            );
        }

        /// <summary>
        /// A null product fails as a non-cancel error. The inactivity check is off for the native
        /// purchase and back on before either callback runs.
        /// </summary>
        protected void PurchaseInAppInDevice(InAppStaticModel inApp, Action onSuccess, Action<bool> onFailure)
        {
            if (inApp == null)
            {
                onFailure(false);
                return;
            }

            _restartManager.isInactivityCheckDisabled = true;
            _nativeInAppSystem.Purchase(inApp.sku,
                (PURCHASE_RESULT result) => 
                {
                    _restartManager.isInactivityCheckDisabled = false;
                    if (result != PURCHASE_RESULT.SUCCESS)
                    {
                        // onFailure gets true only for CANCEL; ERROR or any other non-success
                        // result counts as a native error.
                        onFailure(result == PURCHASE_RESULT.CANCEL);
                        return;
                    }

                    onSuccess();
                });
        }

        /// <summary>
        /// Sends the sale id with the receipt, the advertising id or device model, and the price
        /// and currency of the sale's product. The product's sku must be among the loaded native
        /// products for the price lookup.
        /// </summary>
        protected void PurchaseSaleInServer(ISale sale, Action<CallPurchaseSale> onSuccess, Action onFailure)
        {
            if (sale == null)
            {
                onFailure();
                return;
            }

            CallPurchaseSale call = _purchaseSaleFactory.Create();
            call.saleId = sale.Id;
            call.inApp = sale.InAppId;
            call.inApp = sale.InApp.id;
            call.receipt = _nativeInAppSystem.receipt;

            NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[sale.InApp.sku];
            call.Idfa = InAppSystem.GetIDFA();
            call.Quantity = nativeInApp.priceValue.ToString();
            call.QuantityStrign = nativeInApp.price;
            call.CurrencyCode = nativeInApp.currencyCode;
            call.PackName = sale.InApp.id;

            if (!String.IsNullOrEmpty(_nativeInAppSystem.signature))
            {
                call.key = _nativeInAppSystem.signature;
            }

            call.Call(
                (CallBase reply) =>
                {
                    CallPurchaseSale realReply = reply as CallPurchaseSale;
                    // Clears sales the same way Refresh does. The reply is then passed on so that
                    // its tid can be checked.
                    if (realReply.noSales == true)
                    {
                        List<string> salesToRemove = new List<string>();
                        foreach (string saleId in _gameDynamicModel.Sales)
                        {
                            salesToRemove.Add(saleId);
                        }

                        for (int i = 0; i < salesToRemove.Count; i++)
                        {
                            _gameDynamicModel.RemoveSale(salesToRemove[i]);
                        }
                    }
                    RefreshWarehouses();

                    onSuccess(realReply);
                },
                (CallBase reply) =>
                {
                    LastServerErrorCode = reply.errorCode;
                    onFailure();
                });
        }

        /// <summary>
        /// Test accounts with test-purchase analytics turned off skip the server check and succeed
        /// at once. Otherwise any successful CallTestTid reply counts as valid, and its fields are
        /// not read.
        /// </summary>
        protected void CheckInAppPurchaseValidity(string serverToken, Action onSuccess, Action onFailure)
        {
            bool testAccount = _nativeInAppSystem.isTestAccount;
            bool testPurchaseValid = !testAccount || _analyticsSettings.areTestPurchaseAnalyticsEnabled;
            if (testPurchaseValid)
            {
                CallTestTid call = _testInAppFactory.Create();
                call.tid = serverToken;
                call.Call((CallBase reply) => { onSuccess(); },
                          (CallBase reply) =>
                          {
                              LastServerErrorCode = reply.errorCode;
                              onFailure();
                          });
            }
            else
            {
                onSuccess();
            }
        }

        /// <summary>
        /// Rebuilds the warehouse from scratch. Each sale id in the dynamic model that has data
        /// gets a new ISale from the factory, registered under that id. ResolveAllReferences runs
        /// once, after the loop has registered every sale.
        /// </summary>
        public virtual void RefreshWarehouses()
        {
            _salesWarehouse.Clear();

            foreach (string here in _gameDynamicModel.Sales)
            {
                SaleDynamicModel saleData = _gameDynamicModel.GetSale(here);
                if (saleData == null)
                {
                    continue;
                }

                ISale sale = _saleFactory.Create();
                sale.AssociateWith(saleData);
                _salesWarehouse.Register(here, sale);
                AssignSale(sale);
            }

            _salesWarehouse.ResolveAllReferences();
        }

        /// <summary>
        /// The last assigned sale id is kept in PlayerPrefs under CURRENT_SALE, and the Assigned
        /// event is sent only when the id differs. With several sales the key is overwritten in
        /// turn: with B stored and sales A then B, two events are sent and B ends up stored.
        /// </summary>
        protected void AssignSale(ISale sale)
        {
            string current = PlayerPrefs.GetString("CURRENT_SALE");
            if (current != sale.Id)
            {
                SendSaleAssignedAnalytic(sale);
                PlayerPrefs.SetString("CURRENT_SALE", sale.Id);
            }
        }

        /// <summary>
        /// The business event uses the fixed context "SALE", and the funnel design event is sent
        /// only when the user's funnel is 0 or above. Each resource slot sends an addition with the
        /// product code as its context; zero amounts and empty types are not skipped.
        /// </summary>
        protected void SendPurchaseAnalytic(ISale sale)
        {
            // business event
            NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[sale.InApp.sku];
            BusinessEvent bEvent = new BusinessEvent(sale.InApp.code,
                                                     sale.InApp.id,
                                                     nativeInApp.priceValue,
                                                     nativeInApp.price,
                                                     nativeInApp.currencyCode,
                                                     "SALE",
                                                     _nativeInAppSystem.receipt,
                                                     _nativeInAppSystem.signature);
            _analyticsProvider.SendEvent(bEvent);

            if (_userModel.funnel >= 0)
            {
                DesignEvent sendEvent = new DesignEvent(sale.Id, null, new string[] { "Sales", _funnelSystem.FunnelId, "Purchased" });
                _analyticsProvider.SendEvent(sendEvent);
            }

            // receive resources by in app event
            int resourceCount = sale.InApp.GetResourcesCount();
            for (int i = 0; i < resourceCount; ++i)
            {
                string currency = sale.InApp.GetResourceType(i);
                int amount = sale.InApp.GetResourceAmount(i);
                ResourceEvent rEvent = new ResourceEvent(ResourceEvent.EType.Addition, sale.InApp.code, sale.InApp.id, amount, currency);
                _analyticsProvider.SendEvent(rEvent);
            }
        }

        /// <summary>
        /// A cancel sends a design event under {"Sales", "Canceled"}, plus a funnel one when the
        /// funnel is 0 or above. Any other error sends one error event: INVALID_TOKEN and
        /// NATIVE_ERROR get Info severity, the rest Error. Example: SERVER_ERROR gives the id
        /// "SALE_ERROR_SERVER_ERROR" with severity Error.
        /// </summary>
        protected void SendPurchaseFailedAnalytic(ISale sale, EError error)
        {
            if (error == EError.NATIVE_CANCELED)
            {
                DesignEvent designEvent = new DesignEvent(sale.Id, null, new string[] { "Sales", "Canceled" });
                _analyticsProvider.SendEvent(designEvent);

                if (_userModel.funnel >= 0) 
                {
                    DesignEvent sendEvent = new DesignEvent(sale.Id, null, new string[] { "Sales", _funnelSystem.FunnelId, "Canceled" });
                    _analyticsProvider.SendEvent(sendEvent);
                }
            }
            else
            {
                ErrorEvent.ESeverity severity = ErrorEvent.ESeverity.Error;
                switch (error)
                {
                    case EError.INVALID_TOKEN:
                    case EError.NATIVE_ERROR:
                        severity = ErrorEvent.ESeverity.Info;
                        break;
                }

                ErrorEvent errorEvent = new ErrorEvent("SALE_ERROR_" + error, severity, "Failed to purchase sale with error " + error);
                _analyticsProvider.SendEvent(errorEvent);
            }
        }

        protected void SendSaleAssignedAnalytic(ISale sale)
        {
            string[] path = new string[] { "Sales", "Assigned" };
            DesignEvent designEvent = new DesignEvent(sale.Id, null, path);
            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Zenject calls this at startup, so no error is recorded at first.
        /// </summary>
        public void Initialize()
        {
            LastOperationError = EError.NONE;
        }
    }
}
