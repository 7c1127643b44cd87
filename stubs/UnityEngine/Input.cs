// Stand-in for Unity (UnityEngine.Input, KeyCode). The host or a test presses keys or taps with Input.PressKey /
// Input.Tap: a key is down during the next frame; a tap is the left mouse button going down during the next frame
// (at the tap's position) and up the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Alpha1 = 49, Alpha2 = 50, S = 115, LeftShift = 304,
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int>();
        static int tapFrame = int.MinValue;

        public static void PressKey(params KeyCode[] keys) { foreach (KeyCode k in keys) keyFrames[k] = Time.frameCount + 1; }
        public static void Tap(Vector2 position) { mousePosition = position; tapFrame = Time.frameCount + 1; }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => keyFrames.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && tapFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && tapFrame + 1 == Time.frameCount;
        internal static void Reset() { keyFrames.Clear(); tapFrame = int.MinValue; mousePosition = default; }
    }
}
