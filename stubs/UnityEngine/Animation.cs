// Stand-in for Unity (UnityEngine animation and particles: Animator, Animation, AnimationClip, AnimationState, ParticleSystem):
// they keep their state (state played, parameters, triggers, speed, playing or not); nothing moves. An Animation playing its
// clip runs the clip's time from frame to frame and sends the clip's events (AnimationEvent) by name to its GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Lists, not dictionaries, so that Instantiate copies them (see SerializedFields).
        readonly List<string> trueBools = new List<string>();
        public readonly List<string> triggers = new List<string>();
        public string stateName { get; private set; }
        public float speed { get; set; } = 1;
        public void Play(string state) => stateName = state;
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void SetBool(string name, bool value) { trueBools.Remove(name); if (value) trueBools.Add(name); }
        public bool GetBool(string name) => trueBools.Contains(name);
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) => events = new List<AnimationEvent>(events) { evt }.ToArray();
    }

    [System.Serializable]
    public class AnimationState
    {
        public string name { get; set; }
        public float length { get; set; }
        public float speed { get; set; } = 1;
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; } = new AnimationClip { name = "" };
        public string playing { get; private set; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.Find(x => x.name == name);
                if (s == null) states.Add(s = new AnimationState { name = name, length = clip != null && clip.name == name ? clip.length : 0 });
                return s;
            }
        }
        public bool Play() => Play(clip.name);
        float time;
        int plays;
        public bool Play(string animation) { playing = animation; time = 0; Run(++plays); return true; }

        // The clip's time goes on each frame while it plays (on an active object), its events sent as their time comes.
        void Run(int play) => PlayerLoop.nextFrame.Add(() =>
        {
            if (play != plays || playing == null || destroyed || !gameObject.activeInHierarchy || clip == null || clip.name != playing) return;
            float from = time;
            time += Time.deltaTime;
            foreach (AnimationEvent e in clip.events) if (e.time >= from && e.time < time) SendMessage(e.functionName);
            if (time < clip.length) Run(play);
        });
        public void Stop() => playing = null;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        void Each(bool withChildren, System.Action<ParticleSystem> a)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) a(p);
        }
        public void Play(bool withChildren = true) => Each(withChildren, p => p.isPlaying = true);
        public void Stop(bool withChildren = true) => Each(withChildren, p => p.isPlaying = false);
        public void Clear(bool withChildren = true) { } // no particles are simulated, so none to clear
    }
}
