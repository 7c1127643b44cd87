/*
 * A secondary sample menu hidden from the menu bar and opened by pushing it from TestUI. It shows
 * one text field and GameEditorUI's back button in a scroll view. Enable resets only the scroll
 * position, so the typed text persists.
 */
using zaltanix.gameeditor;
using UnityEngine;

namespace zaltanix.game.ui
{
	public class TestUIGameEditorMenu2 : IGameEditorMenu
	{
		public static TestUIGameEditorMenu2 instance {
			get {
				if (_instance == null) {
					_instance = new TestUIGameEditorMenu2 ();
				}
				return _instance;
			}
			private set {
				_instance = value;
			}
		}

		public string name {
			get {
				return "TestUI2";
			}
		}

		public bool showInMenuBar {
			get {
				return false;
			}
		}

		private static TestUIGameEditorMenu2 _instance;
		private Vector2 _testScrollViewPos = new Vector2 (0f, 0f);
		private string _test1;

		public void Enable ()
		{
			_testScrollViewPos = Vector2.zero;
		}

		public void Disable ()
		{}

		public void DrawEditor () {
			GUILayout.Box ("Test Settings 2");
			TestSettingsInfo ();
		}

		public void DrawGizmos ()
		{}

		private void TestSettingsInfo() {
			GameEditorSettings settings = GameEditor.instance.settings;

			_testScrollViewPos = GUILayout.BeginScrollView(_testScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight - 100f));
			{
				_test1 = GameEditorUI.TextField ("IntField", _test1);

				GameEditorUI.BackButton();
			}
			GUILayout.EndScrollView();
		}

	}
}
