/*
 * A debug editor menu with three collapsible sections: native store SKUs, the game data's in-app
 * items and its in-game items. Each section shows its system's last purchase result and one button
 * per entry, and the button starts a purchase whose callback only logs. Enable resolves the kernel
 * and the three purchase systems from the scene's Zenject container, and Disable nulls them, so
 * Enable must run before DrawEditor. The single instance is created lazily through the static
 * property.
 */
using zaltanix.gameeditor;
using zaltanix.inapp;
using zaltanix.kernel;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Zenject;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
	public class InAppGameEditorMenu : IGameEditorMenu
	{
		private static InAppGameEditorMenu _instance;

		/// <summary>
		/// Created on first read and reused afterwards; the private setter is the only other way to
		/// replace it.
		/// </summary>
		public static InAppGameEditorMenu instance {
			get {
				if (_instance == null) {
					_instance = new InAppGameEditorMenu ();
				}
				return _instance;
			}
			private set {
				_instance = value;
			}
		}

		public string name {
			get {
				return "InApp";
			}
		}

		public bool showInMenuBar {
			get {
				return true;
			}
		}

		private Vector2 _inAppServerScrollViewPos = new Vector2 (0f, 0f);

		private DiContainer _container;
		private Kernel _kernel;
		private INativeInAppSystem _nativeInAppSystem;
		private IInAppSystem _inAppSystem;
		private IInGameSystem _inGameSystem;
		private bool _skusCollapsibleOpen;
		private bool _inAppsCollapsibleOpen;
		private bool _inGamesCollapsibleOpen;
		private InAppStaticModel _currentInApp;
		private InGameStaticModel _currentInGame;

		/// <summary>
		/// Resolves only while _container is null; Disable nulls it, so the next Enable resolves
		/// again from whichever SceneContext is found then.
		/// </summary>
		public void Enable ()
		{
			if (_container == null) {
				// Unity's FindObjectOfType returns null when no SceneContext is loaded, and
				// reading Container then throws.
				_container = UnityEngine.Object.FindObjectOfType<SceneContext> ().Container;
				_kernel = _container.Resolve<Kernel> ();
				_nativeInAppSystem = _container.Resolve<INativeInAppSystem> ();
				_inAppSystem = _container.Resolve<IInAppSystem> ();
				_inGameSystem = _container.Resolve<IInGameSystem> ();
			}

			// Every Enable scrolls back to the top and closes all three sections.
			_inAppServerScrollViewPos = Vector2.zero;
			_skusCollapsibleOpen = _inAppsCollapsibleOpen = _inGamesCollapsibleOpen = false;
		}

		public void Disable ()
		{
			_container = null;
			_kernel = null;
			_nativeInAppSystem = null;
			_inAppSystem = null;
			_inGameSystem = null;
		}

		public void DrawEditor ()
		{
			GameEditorSettings settings = GameEditor.instance.settings;

			// The returned scroll position must be stored back each frame, or scrolling resets;
			// the view's size comes from the shared editor settings.
			_inAppServerScrollViewPos = GUILayout.BeginScrollView (_inAppServerScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));
			{
				// StartCollapse returns the new open state; EndCollapse is called whether or not
				// the section is open, to pair with StartCollapse.
				_skusCollapsibleOpen = GameEditorUI.StartCollapse("Skus", _skusCollapsibleOpen);
				if(_skusCollapsibleOpen) {
					SkusInfo ();
				}
				GameEditorUI.EndCollapse();

				_inAppsCollapsibleOpen = GameEditorUI.StartCollapse("InApps", _inAppsCollapsibleOpen);
				if(_inAppsCollapsibleOpen) {
					InAppsInfo ();
				}
				GameEditorUI.EndCollapse();

				_inGamesCollapsibleOpen = GameEditorUI.StartCollapse("InGames", _inGamesCollapsibleOpen);
				if(_inGamesCollapsibleOpen) {
					InGamesInfo ();
				}
				GameEditorUI.EndCollapse();

			}
			GUILayout.EndScrollView();
		}

		public void DrawGizmos ()
		{}

		private void SkusInfo() {
			// A result value not listed in these cases shows no label. The label is read on each
			// draw, so it changes on a later frame after the purchase system updates it.
			switch (_nativeInAppSystem.lastPurchaseResult) {
				case PURCHASE_RESULT.CANCEL:
					GUILayout.Label ("Native InApp canceled");
					break;
				case PURCHASE_RESULT.ERROR:
					GUILayout.Label ("Native InApp error");
					break;
				case PURCHASE_RESULT.IN_PROCESS:
					GUILayout.Label ("Native InApp in process");
					break;
				case PURCHASE_RESULT.SUCCESS:
					GUILayout.Label ("Native InApp success");
					break;
			}

			var inAppSettings = _nativeInAppSystem.settings;
			foreach(string sku in _nativeInAppSystem.Skus) {
				if(GUILayout.Button(sku)) {
					_nativeInAppSystem.Purchase (sku, (result) => {
						Debug.Log("native inapp result: " + result);
					});
				}
			}
		}

		private void InAppsInfo() {
			switch (_inAppSystem.LastPurchaseResult) {
				case PURCHASE_RESULT.CANCEL:
					GUILayout.Label ("InApp canceled");
					break;
				case PURCHASE_RESULT.ERROR:
					GUILayout.Label ("InApp error");
					break;
				case PURCHASE_RESULT.IN_PROCESS:
					GUILayout.Label ("InApp in process");
					break;
				case PURCHASE_RESULT.SUCCESS:
					GUILayout.Label ("InApp success");
					break;
			}

			IGameStaticModel gameData = _kernel.gameData;
			// Each id is looked up in the game data and its button reads code(id); for example
			// code "GEMS" with id "12" gives "GEMS(12)".
			foreach(string id in gameData.InApps) {
				InAppStaticModel inApp = gameData.GetInApp (id);
				if(GUILayout.Button(inApp.code + "(" + inApp.id + ")")) {
					_currentInApp = inApp;
					// The chosen item is stored in _currentInApp before the purchase starts; the
					// callback only logs the result.
					_inAppSystem.Purchase (_currentInApp, "STANDARD", (PURCHASE_RESULT result) => {
						Debug.Log("inapp result: " + result);
					});
				}
			}
		}

		private void InGamesInfo() {
			switch (_inGameSystem.LastPurchaseResult) {
				case PURCHASE_RESULT.CANCEL:
					GUILayout.Label ("InGame canceled");
					break;
				case PURCHASE_RESULT.ERROR:
					GUILayout.Label ("InGame error");
					break;
				case PURCHASE_RESULT.IN_PROCESS:
					GUILayout.Label ("InGame in process");
					break;
				case PURCHASE_RESULT.SUCCESS:
					GUILayout.Label ("InGame success");
					break;
			}

			IGameStaticModel gameData = _kernel.gameData;
			foreach(string id in gameData.InGames) {
				InGameStaticModel inGame = gameData.GetInGame (id);
				if(GUILayout.Button(inGame.code + "(" + inGame.id + ")")) {
					_currentInGame = inGame;
					// The in-game purchase passes "Editor" where the in-app purchase passes
					// "STANDARD".
					_inGameSystem.Purchase (_currentInGame, "Editor", (result) => {
						Debug.Log("ingame result: " + result);
					});
				}
			}
		}

	}
}
