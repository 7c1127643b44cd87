/*
 * Game editor panel named "CoreServer" with a single Echo test of the server call path. The panel
 * is a lazily created singleton. Enable resets the scroll position and label and, when no
 * container is held, takes the scene's Zenject container and resolves the web call engine. Disable
 * drops those references, so the next Enable resolves them again. DrawEditor draws a scroll view
 * whose Echo button resolves a new CallEcho on each press; its success or failure callback
 * rewrites the label shown on later draws.
 */
namespace zaltanix.game.ui
{
    using zaltanix.gameeditor;
    using zaltanix.coreserver.engine;
    using zaltanix.coreserver.calls;
    using UnityEngine;
    using Zenject;

    public class CoreServerGameEditorMenu : IGameEditorMenu
    {
        private static CoreServerGameEditorMenu _instance;

        public static CoreServerGameEditorMenu instance
        {
            get
            {
                // Created on first access; the private setter is the only other way to replace it.
                if (_instance == null)
                    _instance = new CoreServerGameEditorMenu();
                return _instance;
            }

            private set { _instance = value; }
        }

        public string name
        {
            get { return "CoreServer"; }
        }

        public bool showInMenuBar
        {
            get { return true; }
        }

        private DiContainer _container;
        private IWebCallEngine _webEngine;
        private CallEcho _callEcho;
        private string _echoText;
        private Vector2 _coreServerScrollViewPos = new Vector2(0, 0);

        public void Enable()
        {
            _coreServerScrollViewPos = Vector2.zero;
            _echoText = "Not sent";
            
            if (_container == null)
            {
                // Throws if the scene has no SceneContext, since Container is read from the
                // result.
                _container = Object.FindObjectOfType<SceneContext>().Container;
                _webEngine = _container.Resolve<IWebCallEngine>();
            }
        }

        public void Disable()
        {
            _container = null;
            _webEngine = null;
            _callEcho = null;
        }

        public void DrawEditor()
        {
            CoreServerInfo();
        }

        public void DrawGizmos()
        {

        }

        private void CoreServerInfo()
        {
            GameEditorSettings settings = GameEditor.instance.settings;
            _coreServerScrollViewPos = GUILayout.BeginScrollView(_coreServerScrollViewPos,
                GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));
            EchoCallInfo();
            GUILayout.EndScrollView();
        }

        private void EchoCallInfo()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Echo"))
            {
                _echoText = "Sent, not replied";
                // Uses _container, so Enable must have run before the button is pressed.
                _callEcho = _container.Resolve<CallEcho>();
                _callEcho.voice = "Echo test string";
                _callEcho.Call(
                    callObject =>
                    {
                        _echoText = "echo success";
                    },
                    callObject =>
                    {
                        _echoText = "echo fail";
                    });
            }
            GUILayout.Label(_echoText);
            GUILayout.EndHorizontal();
        }
    }
}
