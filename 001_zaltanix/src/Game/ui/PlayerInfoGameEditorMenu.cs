/*
 * A debug editor menu that shows the local player's id and the amount of each resource type. It
 * can also change the stored local user id and then publish a SyncErrorEvent on the message bus.
 * Enable resolves the services from the scene container once and copies the current LocalUserId
 * into an editable buffer. Disable nulls _container, so the next Enable resolves everything again.
 */
using Zaltanix.Kernel;
using zaltanix.corebase.user;
using zaltanix.coreserver.engine;
using zaltanix.gameeditor;
using Zaltanix.Messaging;

using UnityEngine;
using Zenject;
using zaltanix.coreserver.controllers;
using zaltanix.corebase;
using Zaltanix.Game;
using Zaltanix.Frameworks.MVC;
using zaltanix.idlecats;
using GameStaticModel = Zaltanix.Game.GameStaticModel;

namespace zaltanix.game.ui
{
	public class PlayerInfoGameEditorMenu : IGameEditorMenu
	{
		private static PlayerInfoGameEditorMenu _instance;

		public static PlayerInfoGameEditorMenu instance {
			get {
				if (_instance == null) {
					_instance = new PlayerInfoGameEditorMenu ();
				}
				return _instance;
			}
			private set {
				_instance = value;
			}
		}

		public string name {
			get {
				return "Player";
			}
		}

		public bool showInMenuBar {
			get {
				return true;
			}
		}

		private Vector2 _coreServerScrollViewPos = new Vector2 (0f, 0f);

		private DiContainer _container;
		private IWebCallEngine _webEngine;
		private ICallUserController _callUserController;
		private UserModel _player;
		private GameStaticModel gameStaticModel;
		private UserController _userController;
		private UserView _userView;
		private IMessageBusGlobalSubscriber _messageBus;
		private bool _collapsibleOpen;
		/// <summary>
		/// The text field edits only this buffer; gameStaticModel.LocalUserId changes only when
		/// Register or Relogin is pressed.
		/// </summary>
		private string _newLocalUserId = string.Empty;

		public void Enable ()
		{
			_coreServerScrollViewPos = Vector2.zero;

			if (_container == null) {
				_container = UnityEngine.Object.FindObjectOfType<SceneContext> ().Container;
				_webEngine = _container.Resolve<IWebCallEngine> ();
				_callUserController = _container.Resolve<ICallUserController> ();
				gameStaticModel = _container.Resolve<GameStaticModel> ();
				_userController = _container.Resolve<UserController> ();
				_userView = _container.Resolve<UserView> ("localUserView");
				_messageBus = _container.Resolve<IMessageBusGlobalSubscriber> ();
				_player = _container.Resolve<UserModel>("localplayer");
			}

			// Refilled on every Enable, so edits that were never applied with Relogin are dropped.
			_newLocalUserId = gameStaticModel.LocalUserId;
		}

		public void Disable ()
		{
			// Only three fields are cleared here, but because _container is null the next Enable
			// overwrites all the resolved fields anyway.
			_container = null;
			_webEngine = null;
			_callUserController = null;
		}

		public void DrawEditor () {
			CoreServerInfo ();
		}

		public void DrawGizmos ()
		{}

		private void CoreServerInfo() {
			GameEditorSettings settings = GameEditor.instance.settings;

			_coreServerScrollViewPos = GUILayout.BeginScrollView(_coreServerScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));
			{
				PlayerInfo ();
			}
			GUILayout.EndScrollView();
		}

		private void PlayerInfo() {
			GUILayout.BeginHorizontal ();
			{
				// Register empties the stored id and Relogin writes the edited buffer. Both then
				// notify a SyncErrorEvent, which is the only step here that acts on the new id.
				if (GUILayout.Button ("Register")) {
					gameStaticModel.LocalUserId = string.Empty;
					_messageBus.Notify (new SyncErrorEvent ());
				}
				if (GUILayout.Button ("Relogin")) {
					gameStaticModel.LocalUserId = _newLocalUserId;
					_messageBus.Notify (new SyncErrorEvent ());
				}
			}
			GUILayout.EndHorizontal ();

			_newLocalUserId = GameEditorUI.TextField ("LocalUserId", _newLocalUserId);

			GUILayout.Label ("ID: " + _player.id_user);

			_collapsibleOpen = GameEditorUI.StartCollapse("Resources", _collapsibleOpen);
			if(_collapsibleOpen) {
				// One label per key of gameStaticModel.resources, with its amount from the user
				// controller; for example key "coins" with amount 250 shows "coins 250".
				foreach (string resourceType in gameStaticModel.resources.Keys) {
					GUILayout.Label (resourceType + " " + _userController.GetResourceAmount (resourceType));
				}
			}
			GameEditorUI.EndCollapse ();
		}

	}
}
