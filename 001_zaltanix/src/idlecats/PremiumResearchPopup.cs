/*
 * Lists premium researches in a scroller and buys the one the player clicks. A research marked as
 * in-app goes through a store purchase behind a wait popup. Any other research is leveled up
 * through a server call. Both success paths refresh the game controller, the matching research on
 * every farm, the clicked widget and the scroller. The level-up path also advances a quest, adds
 * any missing staff characters the first time certain researches are unlocked, and reports the
 * spent resource to analytics.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls.inapp;
using zaltanix.inapp;
using zaltanix.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Analytics;

namespace zaltanix.idlecats
{
    public class PremiumResearchPopup : IdleCatsBasicPopup
    {
        //PROPERTIES

        //EXPOSED VARIABLES
        public Image topFrame;
        public PremiumResearchesScroller researchesScroller;

        //INJECTIONS
        [Inject]
        private CharacterSystem _characterSystem;

        [Inject]
        private FarmSystem _farmSystem;

        [Inject]
        private DiContainer _zenject;
        [Inject]
        private coreserver.controllers.ServerTimeController _serverTimeController;
        [Inject]
        private GameController _gameController;
        [Inject]
        private InAppSystem _inAppSystem;
        [Inject]
        private GameStaticModel _gameStaticModel;
        [Inject]
        private IAnalyticsProvider _analyticsProvider;
        [Inject]
        private MenuProvider _menuProvider;

        //MEMBERS

        //GETTERS/SETTERS

        //BASIC METHODS
        public PremiumResearchPopup() : base()
        {
        }

        //SUBSCRIPTIONS METHODS

        //PUBLIC METHODS
        public void OnInAnimationStart()
        {
            // The click callback is registered before Show, so the widgets the scroller shows
            // route clicks to OnPremiumResearchWidgetClick.
            researchesScroller.SetClickCallback(OnPremiumResearchWidgetClick);
            researchesScroller.Show();
		}

        public void OnOutAnimationStart()
        {
        }

        public void OnOutAnimationFinish()
        {
            // The scroller is hidden only after the out animation ends, so it stays visible while
            // the popup animates away.
            researchesScroller.Hide();
        }

        private void OnPremiumResearchWidgetClick(PremiumResearchWidget premiumResearchWidget)
        {
            ResearchModel researchModel = premiumResearchWidget.researchModel;
            // The type is read before any call, so the success callbacks refresh the type the
            // player clicked.
            ResearchStaticModel.eResearchType researchType = researchModel.type;

            if (researchModel.staticModel.is_in_app)
            {
                // The wait popup covers the store purchase and is hidden in the purchase callback.
                ShowWaitPopup();

                // The static model's in_app value picks the store product to buy.
                InAppStaticModel inAppStaticModel = this._gameStaticModel.GetInApp(researchModel.staticModel.in_app);

                this._inAppSystem.Purchase(
                    inAppStaticModel, "PREMIUM_RESEARCH",
                    (CallInApp callInApp) =>
                {
                    WaitPopup waitPopup = this._menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
                    waitPopup.Hide();

                    _gameController.RefreshPremiumResearches();
					RefreshResearches(researchType);

					premiumResearchWidget.Refresh();
					premiumResearchWidget.ShowUpgradeFx();
					premiumResearchWidget.SetProcessed();
					researchesScroller.RefreshResearches();
				});
            }
            else
            {
				CallLevelUpPremium call = _zenject.Resolve<CallLevelUpPremium>();
				call.templateId = researchModel.staticModel.id;
				// The call carries the research template id and the current server time.
				call.time = _serverTimeController.Time;

                // Price and resource id are read before the call, so the analytics event reports
                // the cost at the time of the click, not a value read after the level-up.
                int resourceAmount = (int)researchModel.GetPrice(0);
                string resourceId = this._gameStaticModel.GetPremiumResourceId();

				call.Call((callObject) =>
                {
                    _gameController.RefreshPremiumResearches();
					RefreshResearches(researchType);

					premiumResearchWidget.Refresh();
					premiumResearchWidget.ShowUpgradeFx();
					premiumResearchWidget.SetProcessed();
					researchesScroller.RefreshResearches();

					// Each successful premium level-up adds one to the EPIC_AMOUNT quest.
					this._gameController.IncreaseQuestProgress(LocalQuestModel.eType.EPIC_AMOUNT, 1);

                    //new mayor
                    if (researchModel.level == 1)
                    {
                        // A level of 1 after the call means the research was just unlocked, so
                        // every farm without the matching character gets one created: a mayor for
                        // FRIEND_TOWNHALL, a mechanic for MECHANIC and a scientist for SCIENTIFIC.
                        // Farms that already have one are left alone.
                        switch(researchModel.templateId)
                        {
                            case "FRIEND_TOWNHALL":
                                for(int i = 0; i < this._farmSystem.modelManager.models.Count; i++)
                                {
                                    FarmModel farmModel = this._farmSystem.modelManager.models[i];

                                    if(farmModel.mayor == null)
                                    {
                                        this._characterSystem.CreateMayor(farmModel);
                                    }
                                }
                                break;
                            case "MECHANIC":
                                for (int i = 0; i < this._farmSystem.modelManager.models.Count; i++)
                                {
                                    FarmModel farmModel = this._farmSystem.modelManager.models[i];

                                    if (farmModel.mechanic == null)
                                    {
                                        this._characterSystem.CreateMechanic(farmModel);
                                    }
                                }
                                break;
                            case "SCIENTIFIC":
                                for (int i = 0; i < this._farmSystem.modelManager.models.Count; i++)
                                {
                                    FarmModel farmModel = this._farmSystem.modelManager.models[i];

                                    if (farmModel.scientist == null)
                                    {
                                        this._characterSystem.CreateScientist(farmModel);
                                    }
                                }
                                break;
                        }
                    }

                    // Reports the spent premium resource as a subtraction tagged with the research
                    // template id.
                    this._analyticsProvider.SendEvent(new Zaltanix.Core.Analytics.ResourceEvent(Zaltanix.Core.Analytics.ResourceEvent.EType.Substraction, "Research", researchModel.templateId, resourceAmount, resourceId));
				}, (callObject) => 
                {
					// On a failed level-up, only the server error code is logged, with no change
					// to the UI.
					Debug.LogError("ERROR LEVELING UP errorCode: " + callObject.errorCode);
                });
            }        
        }

		/// <summary>
		/// Every farm model re-evaluates researches of the given type, so a premium upgrade applies
		/// to all farms at once.
		/// </summary>
		private void RefreshResearches(ResearchStaticModel.eResearchType researchType)
		{
			for(int i=0;i<_farmSystem.modelManager.models.Count;i++)
			{
				FarmModel farmModel = _farmSystem.modelManager.models[i];
				_farmSystem.RefreshResearch(farmModel, researchType);
			}
		}

		private void ShowWaitPopup()
		{
			// Fetches the shared wait popup and sets the purchase message before showing it.
			WaitPopup waitPopup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");

			waitPopup.SetDescriptionText(Language.Get("ME_WAIT_PURCHASE_DESC", "MESSAGES"));
			waitPopup.Show();
		}
    }
}
