// Stand-in for Unity's player loop and UnityEngine.Time. The host and tests drive it: PlayerLoop.Step(frames) runs
// frames of a fixed delta (FrameDelta seconds, deterministic; time never depends on the wall clock); PlayerLoop.Reset()
// forgets every object (they then compare equal to null, without messages), scene, coroutine, time, the
// PlayerPrefs values held in memory, and the other stand-ins' static state (keys pressed, the current event system,
// the project context, the IronSource and EasyTouch events).
// Each frame: time advances; FixedUpdate for each fixed step due; Start for behaviours not
// started yet; Update; coroutines; LateUpdate; WaitForEndOfFrame; then the destroys due.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameDelta = 0.02f;
        internal enum Phase { Update, EndOfFrame }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<System.Action> nextFrame = new List<System.Action>();

        public static void Step(int frames = 1)
        {
            for (var i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.Advance();
            var later = nextFrame.ToArray(); nextFrame.Clear();
            foreach (var a in later) a();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (var b in Running()) b.Send("FixedUpdate");
                Time.inFixed = false;
            }
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.awoken && b.enabled && b.gameObject.live && !b.destroyed) { b.started = true; b.Send("Start"); }
            foreach (var b in Running()) b.Send("Update");
            RunRoutines(Phase.Update);
            foreach (var b in Running()) b.Send("LateUpdate");
            RunRoutines(Phase.EndOfFrame);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time + 1e-5f) { destroyQueue.Remove(d); if (d.obj) d.obj.DestroyNow(); }
        }

        static IEnumerable<MonoBehaviour> Running() => behaviours.ToArray().Where(b => b.started && b.enabled && !b.destroyed && b.gameObject.live);

        static void RunRoutines(Phase phase)
        {
            foreach (var c in routines.ToArray()) if (c.Ready(phase)) c.Resume();
            routines.RemoveAll(c => c.done);
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed) b.Send(message, args);
        }

        // Calls Awake/OnEnable or OnDisable where a change made objects active or inactive in the hierarchy.
        internal static void Refresh(GameObject go)
        {
            var now = go.activeInHierarchy;
            if (now == go.live) return;
            go.live = now;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed) continue;
                if (now) { b.Awaken(); if (b.enabled && !b.destroyed) b.Send("OnEnable"); }
                else { if (b.awoken && b.enabled) b.Send("OnDisable"); b.StopAllCoroutines(); }
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); routines.Clear(); destroyQueue.Clear(); nextFrame.Clear();
            Time.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Random.InitState(0);
            Application.Reset();
            Input.Reset(); EventSystems.EventSystem.current = null; Zenject.ProjectContext.Forget(); IronSourceEvents.Reset();
            HedgehogTeam.EasyTouch.EasyTouch.Reset();
        }
    }

    public static class Time
    {
        static double total, unscaledTotal;
        internal static bool inFixed;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale;
        public static float time => (float)total;
        public static float realtimeSinceStartup => (float)unscaledTotal;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = PlayerLoop.FrameDelta;
            unscaledTotal += PlayerLoop.FrameDelta;
            total += PlayerLoop.FrameDelta * timeScale;
        }

        internal static void Reset()
        {
            total = unscaledTotal = 0; frameCount = 0; fixedTime = 0; unscaledDeltaTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixed = false;
        }
    }
}
