/*
 * Shows a farm's fruit evolution chain, one page per fruit, and lets the player pay to discover or
 * evolve the fruit on the chosen page. A caller sets the farm with SetFarmModel before the
 * in-animation. OnInAnimationStart then runs Refresh, which picks the starting page, and
 * RefreshFruit paints that page and caches its prices and discovered state in fields. Update, the
 * arrow buttons and the evolve button all work from those cached fields and call RefreshFruit
 * again after a change. OnOutAnimationStart clears the farm, which stops the per-frame polling in
 * Update.
 */
using System;
using System.Linq;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Messaging;
using zaltanix.ui;
using zaltanix.ui.events;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
	public class EvolutionPopup : IdleCatsBasicPopup
	{
		/// <summary>
		/// Pairs a value label with its icon so both are shown or hidden together. The struct is
		/// passed by copy, but its fields are references, so the helper methods still change the
		/// scene objects.
		/// </summary>
		[Serializable]
		public struct ValueDisplay
		{
			public TextMeshProUGUI ValueLabel;
			public Image Icon;
		}


		#region Public Fields

		public Image topFrame;
		public Image fruitIcon;
		public Image fruitIconBackground;
		public TextMeshProUGUI fruitNameLabel;
		public ValueDisplay previousFruitValue;
		public ValueDisplay currentFruitValue;
		public Image fruitValueArrow;
		public TextMeshProUGUI fruitDescriptionLabel;
		public Image[] pageIcons;
		public HorizontalLayoutGroup paginationLayout;
		public TextMeshProUGUI bottomTitle;
		public BasicButton evolveButton;
		public TextMeshProUGUI evolveButtonTitle;
		public BasicButton disabledEvolveButton;
		public TextMeshProUGUI disabledEvolveButtonTitle;
		public ParticleSystem discoverFx;

		#endregion


		#region Resolved dependencies

		[Inject] private GameController _gameController = default;
		[Inject] private ColorLibrary _colorLibrary = default;
		[Inject] private FarmSystem _farmSystem = default;
		[Inject] private IAssetProvider _assetProvider = default;
		[Inject] private MapSystem _mapSystem = default;
		[Inject] private SaveSystem _saveSystem = default;
		[Inject] private MusicSystem _musicSystem = default;
		[Inject(Id = "localplayer")] private UserModel _userModel = default;
		[Inject] private MenuProvider _menuProvider = default;
		#endregion

		#region Static Properties and Methods

		/// <summary>
		/// These colors are shared by every instance and loaded once from the color library on the
		/// first OnInAnimationStart, with _isStaticInitialized guarding that load.
		/// </summary>
		static Color _evolutionPageSelectedColor;
		static Color _evolutionPageDeselectedColor;
		static Color _evolutionValueDefaultColor;
		static Color _evolutionValueDiscoverColor;
		static bool _isStaticInitialized = false;

		#endregion

		#region Private Fields

		/// <summary>
		/// Farm being shown; it is null while the popup is closed, and Update checks for that
		/// before polling.
		/// </summary>
		FarmModel _farmModel;

		/// <summary>
		/// Page shown, kept within 0 to pageCount - 1 by Refresh and the arrow handlers; it indexes
		/// fruit_values, discover_prices and evolve_prices alike.
		/// </summary>
		int _currentFruitIndex;
		/// <summary>
		/// The prices and flags below are written by RefreshFruit for the current page and read by
		/// Update and OnEvolveButtonClick, so they only match the page after a RefreshFruit.
		/// </summary>
		double _discoverPrice;
		double _evolvePrice;
		bool _isDiscovered;
		bool _isButtonEnabled;

		#endregion

		#region Events handling

		public void SetFarmModel (FarmModel newFarmModel)
		{
			_farmModel = newFarmModel;
		}

		/// <summary>
		/// The colors are fetched before Refresh because RefreshFruit paints the page icons with
		/// them.
		/// </summary>
		public void OnInAnimationStart ()
		{
			if (!_isStaticInitialized) {
				_evolutionPageSelectedColor = _colorLibrary.GetAssociatedColor ("evolutionPageSelected");
				_evolutionPageDeselectedColor = _colorLibrary.GetAssociatedColor ("evolutionPageDeselected");
				_evolutionValueDefaultColor = _colorLibrary.GetAssociatedColor ("evolutionValueDefault");
				_evolutionValueDiscoverColor = _colorLibrary.GetAssociatedColor ("evolutionValueDiscover");

				_isStaticInitialized = true;
			}

			Refresh ();
		}

		#endregion

		#region Private Methods

		private void Refresh ()
		{
			// There is one page per entry in fruit_values. pageIcons must hold at least that many
			// images, and the spare ones are hidden.
			int pageCount = _farmModel.staticModel.fruit_values.Length;

			for (int i = 0; i < pageCount; i++) {
				var pageIcon = pageIcons [i];
				pageIcon.gameObject.SetActive (true);
			}

			for (int i = pageCount; i < pageIcons.Length; i++) {
				var pageIcon = pageIcons [i];
				pageIcon.gameObject.SetActive (false);
			}

			// During the tutorial the popup always opens on page 1.
			if (_userModel.isTutorialRunning) {
				_currentFruitIndex = 1;
			} else {
				// Starts at the page after the reached level, clamped to the last page. Example:
				// five fruits and level 1 give min(2, 4) = 2.
				_currentFruitIndex = Mathf.Min (_farmModel.dynamicModel.level + 1, pageCount - 1);

				int discoveredFruitIndex = _farmModel.fruitLevelDiscovered;
				double currentGameMoney = _gameController.model.currentMoney;

				// Scans from the last page down to just above the start and jumps to the highest
				// page the player can act on now. Undiscovered pages need the discover price and
				// discovered ones the evolve price. Continuing the example with
				// fruitLevelDiscovered 2: page 4 is chosen if money covers discover_prices[4];
				// otherwise page 3 is tested; otherwise the page stays at 2.
				for (int i = _farmModel.staticModel.fruit_values.Length - 1; i > _currentFruitIndex; i--) {
					double evolvePrice = _farmModel.staticModel.evolve_prices [i];
					double discoverPrice = _farmModel.staticModel.discover_prices [i];

					if (discoveredFruitIndex < i && currentGameMoney >= discoverPrice) {
						_currentFruitIndex = i;
						break;
					}

					if (discoveredFruitIndex >= i && currentGameMoney >= evolvePrice) {
						_currentFruitIndex = i;
						break;
					}
				}
			}

			RefreshFruit ();
		}

		/// <summary>
		/// Polls money each frame and repaints the page when the player can pay the discover price
		/// of an undiscovered page, or the evolve price of a discovered page whose button is still
		/// disabled.
		/// </summary>
		private void Update ()
		{
			if (_farmModel == null) {
				return;
			}
			double currentGameMoney = _gameController.model.currentMoney;
			if (!_isDiscovered && currentGameMoney >= _discoverPrice
				|| _isDiscovered && !_isButtonEnabled && currentGameMoney >= _evolvePrice) {
				RefreshFruit ();
			}
		}

		/// <summary>
		/// Paints the page at _currentFruitIndex and caches its prices, discovered state and button
		/// state for the other handlers.
		/// </summary>
		private void RefreshFruit ()
		{
			int currentReachedFruitLevel = _farmModel.dynamicModel.level;

			double currentGameMoney = _gameController.model.currentMoney;

			_discoverPrice = _farmModel.staticModel.discover_prices [_currentFruitIndex];
			_evolvePrice = _farmModel.staticModel.evolve_prices [_currentFruitIndex];

			// A page counts as discovered when its index is not above fruitLevelDiscovered.
			if (_currentFruitIndex <= _farmModel.fruitLevelDiscovered) {
				_isDiscovered = true;
			} else {
				_isDiscovered = false;
			}

			int farmTypeIndex = _farmModel.staticModel.type_index;
			string fruitName = Language.Get ("FARM_TYPE_" + farmTypeIndex, "FARMS");

			if (_isDiscovered) {
				// Sprite names and text keys for discovered fruit are built from the farm icon or
				// type index plus the page index.
				string iconName = _farmModel.staticModel.icon + "_evolution_" + _currentFruitIndex;
				fruitIcon.sprite = _assetProvider.ProvideResourceByName<Sprite> (iconName);
				fruitIconBackground.gameObject.SetActive (true);

				string fruitLanguageKeyPrefix = "FRUIT_" + farmTypeIndex + "_" + _currentFruitIndex;
				fruitNameLabel.text = Language.Get (fruitLanguageKeyPrefix, "FRUITS");
				fruitDescriptionLabel.text = Language.Get (fruitLanguageKeyPrefix + "_DESC", "FRUITS");

				// Compares the value at the reached level with the value on this page. The
				// branches below hide the first value and the arrow again when the page is at or
				// below the reached level.
				ShowFruitValueChange (_farmModel,
					currentReachedFruitLevel, _currentFruitIndex,
					previousFruitValue, currentFruitValue, fruitValueArrow,
					_evolutionValueDefaultColor);
				
				string shortUnit;
				// Price text is the short number followed by its unit, if any, separated by a
				// space.
				string shortValue = _evolvePrice.ToShortUnit (out shortUnit);
				if (!string.IsNullOrEmpty (shortUnit)) {
					shortValue = shortValue + " " + shortUnit;
				}
				// Pages below or equal to the reached level only get a title; evolving is offered
				// only for pages above it.
				if (_currentFruitIndex < currentReachedFruitLevel) {
					disabledEvolveButton.gameObject.SetActive (false);
					evolveButton.gameObject.SetActive (false);
					bottomTitle.text = Language.Get ("UI_EVOLUTION_POPUP_PREVIOUS_FRUIT_BOTTOM_TITLE", "UI");
					HideFruitValue (previousFruitValue);
					fruitValueArrow.gameObject.SetActive (false);
				} else if (_currentFruitIndex == currentReachedFruitLevel) {
					disabledEvolveButton.gameObject.SetActive (false);
					evolveButton.gameObject.SetActive (false);
					bottomTitle.text = Language.Get ("UI_EVOLUTION_POPUP_CURRENT_FRUIT_BOTTOM_TITLE", "UI");
					HideFruitValue (previousFruitValue);
					fruitValueArrow.gameObject.SetActive (false);
				} else {
					evolveButtonTitle.text = Language.Get ("UI_EVOLUTION_POPUP_EVOLVE_BUTTON", "UI");
					disabledEvolveButtonTitle.text = evolveButtonTitle.text;
					bottomTitle.text = Language.Get ("UI_EVOLUTION_POPUP_NEXT_FRUIT_BOTTOM_TITLE", "UI");
					// Shows the live button with the price when it is affordable and the disabled
					// copy otherwise. It records which one is up so Update can tell when to
					// repaint.
					if (currentGameMoney >= _evolvePrice) {
						evolveButton.label.text = shortValue;
						disabledEvolveButton.gameObject.SetActive (false);
						evolveButton.gameObject.SetActive (true);
						_isButtonEnabled = true;
					} else {
						disabledEvolveButton.label.text = shortValue;
						disabledEvolveButton.gameObject.SetActive (true);
						evolveButton.gameObject.SetActive (false);
						_isButtonEnabled = false;
					}
				}
			} else {
				// Undiscovered pages hide the fruit behind a generic sprite, name and description,
				// and show ???? in place of its value.
				fruitIcon.sprite = _assetProvider.ProvideResourceByName<Sprite> ("icon_evolution_undiscovered");
				fruitIconBackground.gameObject.SetActive (false);

				fruitNameLabel.text = Language.Get ("UI_EVOLUTION_POPUP_NOT_DISCOVERED_FRUIT_NAME", "UI");
				ShowUnknownFruitValue (currentFruitValue, _evolutionValueDiscoverColor);
				HideFruitValue (previousFruitValue);
				fruitValueArrow.gameObject.SetActive (false);
				fruitDescriptionLabel.text = Language.Get ("UI_EVOLUTION_POPUP_NOT_DISCOVERED_FRUIT_DESCRIPTION", "UI");
				evolveButtonTitle.text = Language.Get ("UI_EVOLUTION_POPUP_DISCOVER_BUTTON", "UI");
				disabledEvolveButtonTitle.text = evolveButtonTitle.text;
				bottomTitle.text = Language.Get ("UI_EVOLUTION_POPUP_DISCOVER_BOTTOM_TITLE", "UI");

				string shortUnit;
				string shortValue = _discoverPrice.ToShortUnit(out shortUnit);
				if (!string.IsNullOrEmpty(shortUnit))
				{
					shortValue = shortValue + " " + shortUnit;
				}

				disabledEvolveButton.label.text = shortValue;
				disabledEvolveButton.gameObject.SetActive (true);
				evolveButton.gameObject.SetActive (false);

				// This is the same button swap as for evolving, keyed on the discover price.
				if (currentGameMoney >= _discoverPrice) {
					evolveButton.label.text = shortValue;
					disabledEvolveButton.gameObject.SetActive (false);
					evolveButton.gameObject.SetActive (true);
					_isButtonEnabled = true;
				} else {
					disabledEvolveButton.label.text = shortValue;
					disabledEvolveButton.gameObject.SetActive (true);
					evolveButton.gameObject.SetActive (false);
					_isButtonEnabled = false;
				}
				_isButtonEnabled = false;
			}

			// Highlights the icon of the page being shown.
			int pageCount = _farmModel.staticModel.fruit_values.Length;
			for (int i = 0; i < pageCount; i++) {
				var pageIcon = pageIcons [i];
				if (i == _currentFruitIndex) {
					pageIcon.color = _evolutionPageSelectedColor;
				} else {
					pageIcon.color = _evolutionPageDeselectedColor;
				}
			}
		}

		/// <summary>
		/// Shows the fruit value at fruitIndex in display, or hides the display when the index is
		/// outside fruit_values.
		/// </summary>
		private static void ShowFruitValue (FarmModel farm, int fruitIndex, ValueDisplay display, Color color)
		{
			bool isFruitValueAvailable = fruitIndex >= 0 && fruitIndex < farm.staticModel.fruit_values.Length;

			if (isFruitValueAvailable) {
				display.Icon.gameObject.SetActive (true);
				display.ValueLabel.gameObject.SetActive (true);
				float fruitValue = farm.staticModel.fruit_values [fruitIndex];

				string shortUnit;
				var shortValue = fruitValue.ToShortNoDecimalsInUnit(out shortUnit);
				if (!string.IsNullOrEmpty(shortUnit))
				{
					shortValue = shortValue + " " + shortUnit;
				}

				display.ValueLabel.text = shortValue;
				display.ValueLabel.color = color;
			} else {
				display.ValueLabel.gameObject.SetActive (false);
				display.Icon.gameObject.SetActive (false);
			}
		}

		private static void HideFruitValue (ValueDisplay display)
		{
			display.ValueLabel.gameObject.SetActive (false);
			display.Icon.gameObject.SetActive (false);
		}

		/// <summary>
		/// Shows two fruit values with an arrow between them when both indexes are valid, or only
		/// the valid one without the arrow. When neither is valid, the displays and the arrow keep
		/// their current state.
		/// </summary>
		private static void ShowFruitValueChange (FarmModel farm, int indexA, int indexB,
			ValueDisplay displayA, ValueDisplay displayB, Image arrow, Color color)
		{
			bool isFruitValueAAvailable = indexA >= 0 && indexA < farm.staticModel.fruit_values.Length;
			bool isFruitValueBAvailable = indexB >= 0 && indexB < farm.staticModel.fruit_values.Length;

			if (isFruitValueAAvailable && isFruitValueBAvailable) {
				ShowFruitValue (farm, indexA, displayA, color);
				ShowFruitValue (farm, indexB, displayB, color);
				arrow.gameObject.SetActive (true);
			} else if (isFruitValueAAvailable) {
				ShowFruitValue (farm, indexA, displayA, color);
				HideFruitValue (displayB);
				arrow.gameObject.SetActive (false);
			} else if (isFruitValueBAvailable) {
				HideFruitValue (displayA);
				ShowFruitValue (farm, indexB, displayB, color);
				arrow.gameObject.SetActive (false);
			}
		}

		private static void ShowUnknownFruitValue (ValueDisplay display, Color color)
		{
			display.ValueLabel.gameObject.SetActive (true);
			display.Icon.gameObject.SetActive (true);
			display.ValueLabel.text = "????";
			display.ValueLabel.color = color;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Clearing the farm stops the polling in Update; SetFarmModel must be called again before
		/// the popup next opens.
		/// </summary>
		public void OnOutAnimationStart ()
		{
			_farmModel = null;
		}

		#endregion

		#region Events handling

		/// <summary>
		/// The arrow handlers ignore clicks while the popup is hidden and stop at the first and
		/// last page.
		/// </summary>
		public void OnLeftArrowButtonClick ()
		{
			if (!isVisible) {
				return;
			}
			
			if (_currentFruitIndex <= 0) {
				return;
			}

			_currentFruitIndex--;

			RefreshFruit ();
		}

		public void OnRightArrowButtonClick ()
		{
			if (!isVisible) {
				return;
			}
			
			int pageCount = _farmModel.staticModel.fruit_values.Length;
			if (_currentFruitIndex >= pageCount - 1) {
				return;
			}

			_currentFruitIndex++;

			RefreshFruit ();
		}

		/// <summary>
		/// Charges the cached price for the shown page; RefreshFruit keeps those prices in step
		/// with the page after every page change.
		/// </summary>
		public void OnEvolveButtonClick ()
		{
			if (!isVisible) {
				return;
			}
			
			GameModel gameModel = _gameController.model;
			// Discovering takes the discover price and marks every page up to this one as
			// discovered, then repaints so the page shows its evolve option. In the tutorial the
			// popup closes if the player can already afford the evolve price.
			if (!_isDiscovered) {
				if (gameModel.currentMoney < _discoverPrice)
					return;
				gameModel.currentMoney = gameModel.currentMoney - _discoverPrice;
				_farmModel.fruitLevelDiscovered = _currentFruitIndex;
				discoverFx.Play ();
				_musicSystem.PlayUISound ("ui_evolution_discover", string.Empty);
				RefreshFruit ();
				if (_userModel.isTutorialRunning && gameModel.currentMoney >= _evolvePrice) {
					Hide ();
				}
			} else {
				if (gameModel.currentMoney < _evolvePrice)
					return;
				// Evolving sets the farm level to this page and resets the farm, its clients and
				// its landing areas before quests are updated.
				_farmModel.dynamicModel.level = _currentFruitIndex;
				_farmSystem.ResetFarm (_farmModel);
				NewClientsController.instance.ClearAll();
				(_farmSystem as Zaltanix.Airport.AirportSystem).LandingAreas.Refresh();
				// Type indexes 0 to 3 map to one evolution quest each; any other type updates no
				// quest.
				switch (_farmModel.staticModel.type_index) {
				case 0:
					_gameController.SetQuestProgress (LocalQuestModel.eType.TOMATO_EVOLUTION, _currentFruitIndex);
					_gameController.RefreshAchievementProgress (LocalQuestModel.eType.TOMATO_EVOLUTION);
					break;
				case 1:
					_gameController.SetQuestProgress (LocalQuestModel.eType.BANANA_EVOLUTION, _currentFruitIndex);
					_gameController.RefreshAchievementProgress (LocalQuestModel.eType.BANANA_EVOLUTION);
					break;
				case 2:
					_gameController.SetQuestProgress (LocalQuestModel.eType.COCONUT_EVOLUTION, _currentFruitIndex);
					_gameController.RefreshAchievementProgress (LocalQuestModel.eType.COCONUT_EVOLUTION);
					break;
				case 3:
					_gameController.SetQuestProgress (LocalQuestModel.eType.WATERMELON_EVOLUTION, _currentFruitIndex);
					_gameController.RefreshAchievementProgress (LocalQuestModel.eType.WATERMELON_EVOLUTION);
					break;
				}
				// Quest changes come before Save so the saved game holds them. After that, the
				// research popup's scroll history for this farm type is reset, the loading
				// sequence runs and the popup closes.
				_gameController.ResetQuestProgress ();
				if (_gameController.model.currentQuest == null) {
					_gameController.SetNewChallenge ();
				}
				_saveSystem.Save();
				var menu = _menuProvider.GetMenuNow<ResearchPopup>("ResearchPopup");
				menu.ResetScrollHistory(_farmModel.staticModel.type_index);
				_gameController.ShowEvolutionLoading (_farmModel);
				Hide ();
			}
		}

		#endregion

		#region Click Handlers

		/// <summary>
		/// Switching tabs re-targets the popup to the tab's farm and rebuilds it through Refresh,
		/// so the start page is chosen again. The button must be a TabButton or the cast throws.
		/// </summary>
		void OnTabButtonClick (RadioButton button)
		{
			var tabButton = (TabButton)button;
			SetFarmModel(tabButton.farmModel);
			Refresh ();
		}

		#endregion
	}
}
