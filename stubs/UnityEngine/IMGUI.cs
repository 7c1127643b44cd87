// Stand-in for Unity (UnityEngine IMGUI: GUILayout, GUILayoutOption, GUIUtility) used by the in-game editor menus.
// Nothing is drawn: each call adds its text to GUILayout.drawn (the texts of the current frame's pass), a
// Button/Toggle whose label the host put in GUILayout.clicks answers a click once, and a TextField answers once the
// text the host put in GUILayout.typed under the label drawn just before it (as one reads a form).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption { } // sizes are not laid out here

    public static class GUILayout
    {
        public static readonly List<string> drawn = new List<string>();
        public static readonly HashSet<string> clicks = new HashSet<string>();
        public static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
        static int frame = -1;

        static void Draw(string text)
        {
            if (frame != Time.frameCount) { drawn.Clear(); frame = Time.frameCount; }
            drawn.Add(text);
        }

        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void Label(string text, params GUILayoutOption[] options) => Draw(text);
        public static void Box(string text, params GUILayoutOption[] options) => Draw(text);
        public static bool Button(string text, params GUILayoutOption[] options) { Draw(text); return clicks.Remove(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { Draw(text); return clicks.Remove(text) ? !value : value; }
        public static string TextField(string text, params GUILayoutOption[] options)
        {
            if (frame == Time.frameCount && drawn.Count > 0 && typed.Remove(drawn[drawn.Count - 1], out string entered)) text = entered;
            Draw(text);
            return text;
        }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
