/*
 * Task that initializes the injected video ad system and completes at once, within the same start
 * call.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
    public class TaskInitVideoAds : Task
    {
        [Inject]
        private VideoAdSystem _videoAdSystem;

        protected override void DoStart()
        {
            _videoAdSystem.Initialize();
            this.Complete();
        }
    }
}
