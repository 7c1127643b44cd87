// Stand-in for Unity (UnityEngine.Input, KeyCode). The host or a test presses keys or taps with Input.PressKey /
// Input.Tap: a key is down during the next frame; a tap is the left mouse button going down during the next frame
// (at the tap's position) and up the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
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
