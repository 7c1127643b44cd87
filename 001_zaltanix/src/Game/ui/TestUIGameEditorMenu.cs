/*
 * A sample editor menu that exercises GameEditorUI controls: a toggle, int, float and text fields,
 * three separator widths, and two collapsible list pickers. It also has a button that pushes the
 * TestUI2 menu, and it shows the current scene controller's name. The control values live in
 * fields, so they persist between frames and between Enable calls.
 */
using zaltanix.gameeditor;
using zaltanix.kernel;
using zaltanix.buildings;
using zaltanix.corebase;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
	public class TestUIGameEditorMenu : IGameEditorMenu
	{
		public static TestUIGameEditorMenu instance {
			get {
				if (_instance == null) {
					_instance = new TestUIGameEditorMenu ();
				}
				return _instance;
			}
			private set {
				_instance = value;
			}
		}

		public string name {
			get {
				return "TestUI";
			}
		}

		public bool showInMenuBar {
			get {
				return true;
			}
		}

		[Inject]
		protected Kernel kernel;

		private static TestUIGameEditorMenu _instance;
		private Vector2 _testScrollViewPos = new Vector2 (0f, 0f);
		private bool _test1;
		private int _test2;
		private float _test3;
		private string _test4;
		private int _test5;
		private string[] _values = new string[] {"Value1", "Value2", "Value3"};
		private bool _test5Open;
		private string _test6;
		private bool _test6Open;
		private bool _collapsibleOpen;

		public void Enable ()
		{
			if (kernel == null) {
				DiContainer container = UnityEngine.Object.FindObjectOfType<SceneContext> ().Container;
				kernel = container.Resolve<Kernel> ();
			}

			_testScrollViewPos = Vector2.zero;
			// The string picker starts at _values[0], "Value1", only when it has no value yet; an
			// earlier choice survives later Enable calls.
			if (string.IsNullOrEmpty (_test6)) {
				_test6 = _values[0];
			}
			_test5Open = false;
			_test6Open = false;
			_collapsibleOpen = false;
		}

		public void Disable ()
		{}

		public void DrawEditor () {
			GUILayout.Box ("Current SceneController");
			GUILayout.Label(kernel.currentScene.sceneControllerName);

			GUILayout.Box ("Test Settings");
			TestSettingsInfo ();
		}

		public void DrawGizmos ()
		{}

		private void TestSettingsInfo() {
			GameEditor gameEditor = GameEditor.instance;
			GameEditorSettings settings = gameEditor.settings;

			// The view is 100 shorter than the menu height; for example menuHeight 600 gives 500.
			_testScrollViewPos = GUILayout.BeginScrollView(_testScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight - 100f));
			{
				// TestUI2 reports showInMenuBar as false, and this button opens it by name.
				if(GUILayout.Button(TestUIGameEditorMenu2.instance.name)) {
					GameEditor.instance.PushMenu (TestUIGameEditorMenu2.instance.name);
				}
				GUILayout.BeginVertical ("box");
				{
					_test1 = GameEditorUI.Toggle ("Toggle", _test1);
					GameEditorUI.SeparatorThin ();
					_test2 = GameEditorUI.IntField ("IntField", _test2);
					GameEditorUI.SeparatorMedium ();
					_test3 = GameEditorUI.FloatField ("FloatField", _test3);
					GameEditorUI.SeparatorWide ();
					_test4 = GameEditorUI.TextField ("TextField", _test4);
				}
				GUILayout.EndVertical ();

				_collapsibleOpen = GameEditorUI.StartCollapse("Collapsible", _collapsibleOpen);
				if (_collapsibleOpen) {
					// The first picker stores its choice as an int in _test5 and the second as a
					// string in _test6, each from _values. The ref flags hold whether each
					// picker's list is open.
					_test5 = GameEditorUI.ListPicker ("ListPickerInt", _test5, _values, ref _test5Open);
					_test6 = GameEditorUI.ListPicker ("ListPickerStr", _test6, _values, ref _test6Open);
				}
				GameEditorUI.EndCollapse ();
			}
			GUILayout.EndScrollView();
		}

	}
}
