// The typed commands, the stand-in for the screen and touch:
//   tap PATH                   a UI Button's onClick, or else an EasyTouch tap on the object (e.g. a crop)
//   call PATH METHOD [ARG]     GameObject.SendMessage (a persistent UI listener), ARG as a number when it reads as one
//   hold PATH SECONDS          an EasyTouch touch held on the object (e.g. a crop) for that much game time
//   wait SECONDS               runs the frames of that much game time
//   show                       prints the visible menus with their texts
//   pause, resume              the game goes to the background, and comes back (OnApplicationPause)
//   back                       the device's back button (Escape)
//   quit
// PATH is a GameObject's path from its root ("MapController/Farm0/Crop0") or its end ("MainMenu/shopButton"); quoted when a
// name holds a space (call "enhancedScroller/Cell 0" OnButtonClick).
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using zaltanix.ui;
using Object = UnityEngine.Object;

namespace Host
{
    public class Commands
    {
        // Runs one command line; false for quit.
        public bool Run(string line)
        {
            var words = line.Trim().StartsWith("call \"") || line.Trim().StartsWith("tap \"") // a quoted PATH (names with spaces)
                ? System.Text.RegularExpressions.Regex.Match(line.Trim(), "^(\\S+) \"([^\"]*)\"\\s*(\\S*)\\s*(.*)$").Groups.Cast<System.Text.RegularExpressions.Group>().Skip(1).Select(g => g.Value).Where(w => w != "").ToArray()
                : line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try
            {
                return Run(words, line);
            }
            catch (Exception e)
            {
                Debug.LogException(e); // as Unity logs an exception of a touch or UI callback and goes on
                return true;
            }
        }

        // WORDS: the line's first four words (PATH unquoted).
        protected virtual bool Run(string[] words, string line)
        {
            switch (words[0])
            {
                case "quit": return false;
                case "wait" when words.Length > 1: Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Console.Write(Show()); break;
                case "tap" when words.Length > 1: Tap(words[1]); break;
                case "hold" when words.Length > 2 && Find(words[1]) is GameObject held:
                    EasyTouch.Hold(held, float.Parse(words[2], CultureInfo.InvariantCulture));
                    Wait(float.Parse(words[2], CultureInfo.InvariantCulture) + PlayerLoop.FrameDelta);
                    break;
                case "call" when words.Length > 2: Call(words[1], words[2], words.Length > 3 ? words[3] : null); break;
                case "pause": PlayerLoop.SendToAll("OnApplicationPause", true); break; // the game goes to the background
                case "resume": PlayerLoop.SendToAll("OnApplicationPause", false); PlayerLoop.Step(); break;
                case "back": Input.PressKey(KeyCode.Escape); PlayerLoop.Step(2); break; // the device's back button
                default: Console.WriteLine("? commands: tap PATH | hold PATH SECONDS | call PATH METHOD [ARG] | wait SECONDS | show | pause | resume | back | quit"); break;
            }
            return true;
        }

        static void Wait(float seconds)
        {
            for (int i = 0; i < seconds / PlayerLoop.FrameDelta && !Application.isQuitRequested; i++)
            {
                PlayerLoop.Step();
                if (i % 10 == 0) Thread.Sleep(1); // lets the answers of the server stand-in arrive
                for (int n = 0; UnityEngine.Networking.UnityWebRequest.inProgress > 0 && n < 1000; n++) Thread.Sleep(1); // within a frame, as on a fast network
            }
        }

        public static GameObject Find(string path)
        {
            var found = GameObject.Find(path);
            if (found != null) return found;
            path = "/" + path.Trim('/');
            return Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct()
                .SelectMany(r => r.GetComponentsInChildren<Transform>(true))
                .FirstOrDefault(t => ("/" + PathOf(t)).EndsWith(path))?.gameObject;
        }

        static bool Inside(Transform t, Transform ancestor) => t.parent != null && (t.parent == ancestor || Inside(t.parent, ancestor));

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        static void Tap(string path)
        {
            var go = Find(path);
            if (go == null) { Console.WriteLine("no object " + path); return; }
            var input = Object.FindObjectOfType<zaltanix.input.FilteredInputModule>();
            if (input != null && input.isFilterEnabled) { FilteredTap(input, go); return; }
            var button = go.GetComponent<Button>();
            if (button != null) button.onClick.Invoke();
            else EasyTouch.Tap(go);
            PlayerLoop.Step();
        }

        // While a tutorial filters the touches, a tap is a press of the mouse button that the input module filters: over the
        // object when it is a menu's (the module passes the touch on to it, or not), else over the map (an EasyTouch tap too).
        static void FilteredTap(zaltanix.input.FilteredInputModule input, GameObject go)
        {
            var events = input.GetComponent<UnityEngine.EventSystems.EventSystem>();
            bool ui = go.GetComponentInParent<BasicMenu>() != null;
            events.hits.Clear();
            if (ui) events.hits.Add(go);
            Input.Tap(Vector2.zero);
            PlayerLoop.Step(3);
            events.hits.Clear();
            if (!ui) EasyTouch.Tap(go);
            PlayerLoop.Step();
        }

        static void Call(string path, string method, string arg)
        {
            var go = Find(path);
            if (go == null) { Console.WriteLine("no object " + path); return; }
            object value = arg == null ? null
                : int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i
                : float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : (object)arg;
            go.SendMessage(method, value);
            PlayerLoop.Step();
        }

        // The visible menus, each with the texts of its active labels.
        protected static string Show()
        {
            var text = "";
            var visible = Object.FindObjectsOfType<BasicMenu>().Where(m => m.isVisible).ToList();
            foreach (var menu in visible.Where(m => !visible.Any(other => other != m && Inside(m.transform, other.transform))))
            {
                text += "[" + menu.name + "]\n";
                foreach (var label in menu.GetComponentsInChildren<Component>().Where(c => c is TMP_Text || c is Text))
                {
                    var value = label is TMP_Text tmp ? tmp.text : ((Text)label).text;
                    if (!string.IsNullOrEmpty(value))
                        text += "  " + (label.transform == menu.transform ? "." : PathOf(label.transform).Substring(PathOf(menu.transform).Length + 1)) + ": " + value + "\n";
                }
            }
            return text == "" ? "(no menu visible)\n" : text;
        }
    }
}
