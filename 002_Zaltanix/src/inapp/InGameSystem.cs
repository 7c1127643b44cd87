/*
 * Buys an in-game item with in-game resources through a single server call, with no native store
 * step. Purchase keeps either the legacy PURCHASE_RESULT callback or the newer CallInGame one and
 * clears the other. It then marks LastPurchaseResult IN_PROCESS, and RequestInGame sends the item
 * id. The reply sets SUCCESS or ERROR, sends analytics only on success, then calls whichever
 * callback is set. Until the reply arrives, IN_PROCESS makes Purchase do nothing.
 */
using System;
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.corebase;
using Zaltanix.Core.Analytics;
using UnityEngine;
using Zenject;

namespace zaltanix.inapp
{
    public class InGameSystem : IInGameSystem, IInitializable
    {
        private string _context;
        private OnPurchase _purchaseFinishedAction;
        private OnInGamePurchaseEnds _onPurchaseEnds;
        public InGameStaticModel InGame { get; protected set; }
        public PURCHASE_RESULT LastPurchaseResult { get; protected set; }

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        [Obsolete("Purchase(InGameStaticModel, string, OnPurchase) method is deprecated, please use Purchase(InAppStaticModel, string, OnInGamePurchaseEnds) instead.")]
        public void Purchase(InGameStaticModel inGame, string context, OnPurchase purchaseFinishedAction)
        {
            // Calls made while a request is pending are ignored, and their callback is never
            // called.
            if (LastPurchaseResult == PURCHASE_RESULT.IN_PROCESS) { return; }

            _purchaseFinishedAction = purchaseFinishedAction;
            _onPurchaseEnds = null;
            CommonPurchase(inGame, context);
        }

        public void Purchase(InGameStaticModel inGame, string context, OnInGamePurchaseEnds onPurchaseEnds)
        {
            if (LastPurchaseResult == PURCHASE_RESULT.IN_PROCESS) { return; }

            _onPurchaseEnds = onPurchaseEnds;
            _purchaseFinishedAction = null;
            CommonPurchase(inGame, context);
        }

        private void CommonPurchase(InGameStaticModel inGame, string context)
        {
            _context = context;
            InGame = inGame;
            LastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
            RequestInGame();
        }

        /// <summary>
        /// The container comes from the scene's SceneContext found at call time, so one must exist
        /// when a purchase is made.
        /// </summary>
        private void RequestInGame()
        {
            SceneContext myContext = GameObject.FindObjectOfType<SceneContext>();
            DiContainer container = myContext.Container;

            CallInGame call = container.Resolve<CallInGame>();
            call.inGame = InGame.id;
            call.Call(
                (CallBase callData) => 
                {
                    // The result is stored before the callbacks run, so a callback can start the
                    // next purchase without being blocked.
                    LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
                    SendEvents();
                    
                    if (_purchaseFinishedAction != null)
                    {
                        _purchaseFinishedAction(LastPurchaseResult);
                    }
                    
                    if(_onPurchaseEnds != null)
                    {
                        _onPurchaseEnds(callData as CallInGame);
                    }
                },
                (CallBase callData) => 
                {
                    LastPurchaseResult = PURCHASE_RESULT.ERROR;
                    
                    if (_purchaseFinishedAction != null)
                    {
                        _purchaseFinishedAction(LastPurchaseResult);
                    }
                    
                    if(_onPurchaseEnds != null)
                    {
                        _onPurchaseEnds(callData as CallInGame);
                    }
                }
            );
        }

        /// <summary>
        /// Sends a design event under {context, "InGame"}, a subtraction of amount of resource, and
        /// an addition of amount_result of result_resource. Example: amount 50 of "coins" and
        /// amount_result 1 of "key" give -50 coins and +1 key.
        /// </summary>
        private void SendEvents()
        {
            // inside design event
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string[] path = new string[] { _context, "InGame" };
            DesignEvent inGameEvent = new DesignEvent(InGame.id, parameters, path);
            _analyticsProvider.SendEvent(inGameEvent);

            // spent resource by in game event
            ResourceEvent spentEvent = new ResourceEvent(ResourceEvent.EType.Substraction, _context, InGame.id, InGame.amount, InGame.resource);
            _analyticsProvider.SendEvent(spentEvent);

            // receive resources by in game event
            ResourceEvent receiveEvent = new ResourceEvent(ResourceEvent.EType.Addition, _context, InGame.id, InGame.amount_result, InGame.result_resource);
            _analyticsProvider.SendEvent(receiveEvent);
        }

        #region INITIALIZABLE

        /// <summary>
        /// Sets SUCCESS at startup so the IN_PROCESS guard in Purchase starts open.
        /// </summary>
        public void Initialize()
        {
            LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
        }
        #endregion
    }
}
