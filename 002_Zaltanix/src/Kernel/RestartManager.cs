using UnityEngine;
using Zaltanix.Messaging;
using Zenject;
using zaltanix.corebase;

namespace zaltanix.kernel
{
    /// <summary>
    /// Restarts the game (initial scene and kernel) on demand, on a SyncErrorEvent (the game left the server's state, or
    /// the user id changed), after a long time minimized or without any touch.
    /// The checks are disabled while the store is in front (purchases).
    /// </summary>
    public class RestartManager : MonoBehaviour
    {
        public float secondsMinimizedToRestart = 600f;
        public float secondsInactiveToRestart = 3600f;

        public bool isInactivityCheckDisabled { get; set; }
        public bool isMinimizedCheckDisabled { get; set; }
        public bool didRestart { get; private set; }

        [Inject] private Kernel _kernel;
        private float _lastInputTime;
        private float _pauseTime;

        [Inject]
        private void SubscribeSyncErrors(IMessageBus bus)
        {
            bus.Subscribe<SyncErrorEvent>(e => Restart());
        }

        public void Restart()
        {
            didRestart = true;
            _lastInputTime = Time.realtimeSinceStartup;
            _kernel.Restart();
        }

        private void Update()
        {
            if (isInactivityCheckDisabled || Input.GetMouseButtonDown(0))
            {
                _lastInputTime = Time.realtimeSinceStartup;
            }
            else if (Time.realtimeSinceStartup - _lastInputTime > secondsInactiveToRestart)
            {
                Restart();
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                _pauseTime = Time.realtimeSinceStartup;
                didRestart = false;
                return;
            }
            _lastInputTime = Time.realtimeSinceStartup;
            if (!isMinimizedCheckDisabled && _lastInputTime - _pauseTime > secondsMinimizedToRestart)
            {
                Restart();
            }
        }
    }
}
