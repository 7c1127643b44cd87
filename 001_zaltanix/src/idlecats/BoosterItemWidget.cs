/*
 * Shows one booster the player owns, with its title, icon, effect text, owned count and a use
 * button, and consumes it through a server call when the button is pressed. SetBoosterStaticModel
 * must be called before Show. Show fills the labels, then RefreshButton picks the button state
 * from the owned quantity and the offline flag. On a successful consume, ApplyBooster updates the
 * game model's money or booster end timestamps locally, and ShowEffect plays the sound and
 * particles and closes the inventory popup. Hide clears the booster reference, and the callback
 * path checks it before refreshing.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.ui;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace zaltanix.idlecats
{
	public class BoosterItemWidget : MonoBehaviour
	{
        public TextMeshProUGUI title;
        public Image icon;
        public TextMeshProUGUI durationLabel;
		public TextMeshProUGUI earningsLabel;
		public TextMeshProUGUI descriptionLabel;
        public BasicButton useButton;
        public BasicButton disabledUseButton;
        public Image frame;
        public TextMeshProUGUI amountLabel;
        public TextMeshProUGUI requiresOnlineLabel;

		[Inject] IAssetProvider _assetProvider;
		[Inject(Id = "localplayer")] GameDynamicModel _gameDynamicModel;
		[Inject] ColorLibrary _colorLibrary;
		[Inject] UserController _userController;
		[Inject] FarmSystem _farmSystem;
		[Inject] ServerTimeController _serverTimeController;
		[Inject] GameController _gameController;
		[Inject] DiContainer _zenject;
		[Inject] MenuProvider _menuProvider;
		[Inject] MusicSystem _musicSystem;

        public BoosterStaticModel boosterStaticModel { get; private set; }

        /// <summary>
        /// Set while a consume call is in flight, so repeated clicks before the server answers send
        /// only one request.
        /// </summary>
        bool _isProcessing;
        /// <summary>
        /// Owned count cached by the last RefreshButton; ApplyBooster reads it to decide whether
        /// the consumed unit was the last one.
        /// </summary>
        int _quantity;
        /// <summary>
        /// These colours are static and shared by every instance. They are loaded from the colour
        /// library on the first Show of any instance and never reloaded.
        /// </summary>
        static Color _frameEmptyColor;
        static Color _frameDefaultColor;
        static Color _requiresOnlineEmptyColor;
        static Color _requiresOnlineDefaultColor;
        static bool _isStaticInitialized;


		public void SetBoosterStaticModel(BoosterStaticModel newBoosterStaticModel)
        {
            boosterStaticModel = newBoosterStaticModel;
        }

		public void Show()
		{
			gameObject.SetActive(true);
			// Resets the in-flight flag each time the widget is shown again.
			_isProcessing = false;

			if (!_isStaticInitialized)
			{
				_frameDefaultColor = _colorLibrary.GetAssociatedColor("boosterItemWidgetFrameDefault");
				_frameEmptyColor = _colorLibrary.GetAssociatedColor("boosterItemWidgetFrameEmpty");
				_requiresOnlineDefaultColor = _colorLibrary.GetAssociatedColor("boosterRequiresOnlineDefault");
				_requiresOnlineEmptyColor = _colorLibrary.GetAssociatedColor("boosterRequiresOnlineEmpty");
				_isStaticInitialized = true;
			}

			string boosterId = boosterStaticModel.id.ToString();

			title.text = Language.Get(boosterId, "BOOSTERS");
			icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(boosterStaticModel.icon);

			// Bolt boosters show a bonus line and a duration line. The other listed boosters show
			// one localized description with the duration inserted. The "0.#" format drops a zero
			// fraction, so a bonus of 2 shows as "2" and 2.5 as "2.5".
			switch (boosterStaticModel.id)
			{
				case BoosterStaticModel.eBoosterId.BOLT_2:
				case BoosterStaticModel.eBoosterId.BOLT_4:
				case BoosterStaticModel.eBoosterId.BOLT_50:
					earningsLabel.text = string.Format(Language.Get("BO_EARNINGS", "BOOSTERS"), boosterStaticModel.bonus.ToString("0.#"));
					durationLabel.text = boosterStaticModel.duration.ToLongReadableTime(1, TIME_UNIT.HOURS, TIME_UNIT.SECONDS).ToLower();
					earningsLabel.gameObject.SetActive(true);
					durationLabel.gameObject.SetActive(true);
					descriptionLabel.gameObject.SetActive(false);
					break;
				case BoosterStaticModel.eBoosterId.ULTRA_CAT:
				case BoosterStaticModel.eBoosterId.MANY_BIRD:
				case BoosterStaticModel.eBoosterId.TIME_MACHINE:
					descriptionLabel.text = string.Format(Language.Get(boosterId + "_DESC", "BOOSTERS"), boosterStaticModel.duration.ToLongReadableTime(1, TIME_UNIT.HOURS, TIME_UNIT.SECONDS).ToLower());
					descriptionLabel.gameObject.SetActive(true);
					earningsLabel.gameObject.SetActive(false);
					durationLabel.gameObject.SetActive(false);
					break;

				// An id without a case only logs an error, and the three text labels keep whatever
				// text and visibility they had before.
				default:
					Debug.LogError("Description not defined for the booster with id = " + boosterStaticModel.id);
					break;
			}

		    RefreshButton();
		}

		public void RefreshButton()
		{
			// The player's item is found by template id, which is the booster enum name as a
			// string; a null result or a quantity of zero both count as none owned.
			ItemDynamicModel boosterDynamicModel = _gameDynamicModel.GetItemByTemplateId(boosterStaticModel.id.ToString());

			bool hasAmount = boosterDynamicModel != null && boosterDynamicModel.quantity > 0;
			if (hasAmount)
		    {
		        _quantity = boosterDynamicModel.quantity;
		        // For example, a quantity of 3 shows "x3".
		        amountLabel.text = "x" + _quantity;
		        frame.color = _frameDefaultColor;
		        requiresOnlineLabel.color = _requiresOnlineDefaultColor;
			}
		    else
		    {
		        _quantity = 0;
		        amountLabel.text = "x0";
		        frame.color = _frameEmptyColor;
		        requiresOnlineLabel.color = _requiresOnlineEmptyColor;
		    }

			// Offline play hides both use buttons and shows only the requires-online label, so
			// nothing can be consumed without the server. The label's colour was already chosen
			// above from the owned count.
			if (_userController.View.Model.isOffline)
			{
				useButton.gameObject.SetActive(false);
				disabledUseButton.gameObject.SetActive(false);
				requiresOnlineLabel.gameObject.SetActive(true);
			}
			else
			{
                requiresOnlineLabel.gameObject.SetActive(false);
                if (hasAmount)
                {
                    useButton.gameObject.SetActive(true);
                    disabledUseButton.gameObject.SetActive(false);
                }
                else
                {
                    useButton.gameObject.SetActive(false);
                    disabledUseButton.gameObject.SetActive(true);
                }
			}
		}

		public void Hide()
		{
			gameObject.SetActive(false);
			// Clearing the reference lets a consume callback that arrives after Hide detect that
			// this widget no longer shows that booster.
			boosterStaticModel = null;
		}

        /// <summary>
        /// Sends the consume request for the current booster. The success path applies the booster
        /// and plays its effect; the failure path only clears the in-flight flag.
        /// </summary>
        public void OnButtonClick()
        {
            if(_isProcessing)
            {
                return;
            }

            _isProcessing = true;
            // The booster is captured in a local because Hide may set the property to null before
            // the server answers.
            BoosterStaticModel tempBooster = boosterStaticModel;
            string boosterId = tempBooster.id.ToString();

            var call = _zenject.Resolve<CallConsumeBoost>();
            call.boostId = boosterId;
            call.Call((callObject) =>
                {
                    _isProcessing = false;
                    ApplyBooster(tempBooster);
                    ShowEffect(tempBooster);
                }, (callObject) =>
                {
                    _isProcessing = false;
                });
        }

		/// <summary>
		/// Applies a consumed booster to the local game model, then removes the item if the cached
		/// count was one and refreshes the menu icon and this widget.
		/// </summary>
		void ApplyBooster(BoosterStaticModel booster)
		{
			GameModel gameModel = _gameController.model;

            // The time machine grants the money the farms would earn over the booster's duration,
            // starting now. It then pulls the end time of every still-active booster, and of the
            // video power-up, back by that duration, as if that time had passed. For example, with
            // now = 1000 and duration = 3600, a booster ending at 10000 now ends at 6400, and one
            // ending at 2000 ends at -1600, so it has run out.
            if(booster.id == BoosterStaticModel.eBoosterId.TIME_MACHINE)
            {
                int currentTimestamp = _serverTimeController.GetServerTimestamp();
                int finishTimestamp = currentTimestamp + booster.duration;
                double moneyEarned = _farmSystem.CalculateMoneyEarned(currentTimestamp, finishTimestamp);

                gameModel.AddMoney(moneyEarned);

                // The keys are copied to a list first because the loop writes dictionary values
                // while walking them.
                List<BoosterStaticModel.eBoosterId> boosterIds = new List<BoosterStaticModel.eBoosterId>(gameModel.boosterEndTimestamps.Keys);
                for (int i = 0; i < boosterIds.Count; i++)
                {
                    BoosterStaticModel.eBoosterId id = boosterIds[i];
                    int expirationTimestamp = gameModel.boosterEndTimestamps[id];

                    // Timestamps already at or before now are left unchanged.
                    if (expirationTimestamp > currentTimestamp)
                    {
                        gameModel.boosterEndTimestamps[id] -= booster.duration;
                    }
                }

                if(gameModel.finishVideoPowerUpTimestamp > currentTimestamp)
                {
                    gameModel.finishVideoPowerUpTimestamp -= booster.duration;
                }
            }
            else
            {
                int currentTimestamp = _serverTimeController.GetServerTimestamp();
                int previousEndTimestamp = gameModel.GetBoosterEndTimestamp(booster.id);

                // An active booster is extended and an expired one restarts from now. With now =
                // 1000 and duration = 600, an end of 1500 becomes 2100, and an end of 800 becomes
                // 1600.
                if(previousEndTimestamp > currentTimestamp)
                {
                    gameModel.boosterEndTimestamps[booster.id] += booster.duration;
                }
                else
                {
                    gameModel.boosterEndTimestamps[booster.id] = currentTimestamp + booster.duration;
                }
            }

            string boosterId = booster.id.ToString();
            ItemDynamicModel boosterDynamicModel = _gameDynamicModel.GetItemByTemplateId(boosterId);

            // The local item is removed only when the count cached at the last refresh was one.
            // With a higher count, this method does not change the item.
            if(boosterDynamicModel != null && _quantity == 1)
			{
			    _gameDynamicModel.RemoveItem(boosterDynamicModel.id);
			}

            MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.RefreshBoosterInventoryNotificationIcon();

            // The widget is refreshed only while it still holds a booster, because Hide clears the
            // reference and RefreshButton needs it.
            if (boosterStaticModel != null)
            {
                RefreshButton();
            }
		}

        void ShowEffect(BoosterStaticModel booster)
        {
            // Each booster id has its own sound. Bolts play their particles at the money label,
            // birds and cats play theirs at the menu centre, and the time machine opens its
            // loading screen. An id with no case gets no sound or effect, but the inventory popup
            // is still closed below.
            switch(booster.id)
            {
                case BoosterStaticModel.eBoosterId.BOLT_2:
                    _musicSystem.PlayUISound("booster_x2");
                    ShowBoltEffect(booster);
                    break;
                case BoosterStaticModel.eBoosterId.BOLT_4:
                    _musicSystem.PlayUISound("booster_x4");
                    ShowBoltEffect(booster);
                    break;
                case BoosterStaticModel.eBoosterId.BOLT_50:
                    _musicSystem.PlayUISound("booster_x50");
                    ShowBoltEffect(booster);
                    break;
                case BoosterStaticModel.eBoosterId.MANY_BIRD:
                    _musicSystem.PlayUISound("booster_birds");
                    ShowCatEffect(booster);
                    break;
                case BoosterStaticModel.eBoosterId.ULTRA_CAT:
                    _musicSystem.PlayUISound("booster_cats");
                    ShowCatEffect(booster);
                    break;
                case BoosterStaticModel.eBoosterId.TIME_MACHINE:
                    _musicSystem.PlayUISound("booster_time");
                    TimeMachineLoadingScreen timeMachineLoadingScreen = _menuProvider.GetMenuNow<TimeMachineLoadingScreen>("TimeMachineLoadingScreen");
                    timeMachineLoadingScreen.Show();
                    break;
            }

            BoosterInventoryPopup inventoryPopup = _menuProvider.GetMenuNow<BoosterInventoryPopup>("BoosterInventoryPopup");
            inventoryPopup.Hide();
        }

        void ShowBoltEffect(BoosterStaticModel booster)
        {
            // The particle comes from a shared pool, so its parent, position, scale and rotation
            // are all set again before it plays.
            UIPooledParticle fx = WidgetPool.instance.getObject(booster.fx).GetComponent<UIPooledParticle>();
            Transform fxTransform = fx.transform;

            MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            fxTransform.SetParent(mainMenu.transform);
            // x and z are zero, so the effect is horizontally centred in the main menu at the
            // height of its money label.
            fxTransform.localPosition = new Vector3(0, mainMenu.moneyLabel.transform.localPosition.y, 0);
            fxTransform.localScale = Vector3.one;
            fxTransform.rotation = Quaternion.identity;
            fx.effect.Play();
        }

        void ShowCatEffect(BoosterStaticModel booster)
        {
            UIPooledParticle fx = WidgetPool.instance.getObject(booster.fx).GetComponent<UIPooledParticle>();
            Transform fxTransform = fx.transform;

            MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            fxTransform.SetParent(mainMenu.transform);
            fxTransform.localPosition = Vector3.zero;
            fxTransform.localScale = Vector3.one;
            fxTransform.rotation = Quaternion.identity;
            fx.effect.Play();
        }
	}
}
