using System;
using System.Globalization;
using UnityEngine;

namespace zaltanix.gameeditor
{
	// GameEditorUI.cs
	// The IMGUI widgets of the in-game editor's menus, drawn with GUILayout.
	public static class GameEditorUI
	{
		public static bool Toggle(string label, bool value)
		{
			return GUILayout.Toggle(value, label);
		}

		// The label, then a text field beside it holding the value (edited there).
		public static string TextField(string label, string value)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(label);
			value = GUILayout.TextField(value);
			GUILayout.EndHorizontal();
			return value;
		}

		public static int IntField(string label, int value)
		{
			return int.TryParse(TextField(label, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : value;
		}

		public static float FloatField(string label, float value)
		{
			return float.TryParse(TextField(label, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : value;
		}

		// A button that opens or closes the widgets drawn until EndCollapse.
		public static bool StartCollapse(string label, bool isOpen)
		{
			if (GUILayout.Button((isOpen ? "- " : "+ ") + label))
				isOpen = !isOpen;
			GUILayout.BeginVertical("box");
			return isOpen;
		}

		public static void EndCollapse()
		{
			GUILayout.EndVertical();
		}

		// A button showing the value picked; open, it lists the values to pick from.
		public static int ListPicker(string label, int index, string[] values, ref bool isOpen)
		{
			if (GUILayout.Button(label + ": " + (index >= 0 && index < values.Length ? values[index] : string.Empty)))
				isOpen = !isOpen;
			if (isOpen)
				for (int i = 0; i < values.Length; i++)
					if (GUILayout.Button(values[i]))
					{
						index = i;
						isOpen = false;
					}
			return index;
		}

		public static string ListPicker(string label, string value, string[] values, ref bool isOpen)
		{
			int index = ListPicker(label, Array.IndexOf(values, value), values, ref isOpen);
			return index >= 0 ? values[index] : value;
		}

		public static void SeparatorThin() { Separator(1f); }
		public static void SeparatorMedium() { Separator(2f); }
		public static void SeparatorWide() { Separator(4f); }

		private static void Separator(float height)
		{
			GUILayout.Box(string.Empty, GUILayout.Height(height));
		}

		// Closes the current menu of the editor.
		public static void BackButton()
		{
			if (GUILayout.Button("Back"))
				GameEditor.instance.PopMenu();
		}
	}
}
