/*
 * Initializes the native store system, then the in-app, sales and in-game systems in that fixed
 * order, and marks the task complete within the same DoStart call.
 */
using UnityEngine;
using Zenject;
using zaltanix.taskmanager;

namespace zaltanix.inapp
{
    public class TaskInitNativeInApps : Task
    {
        [Inject]
        private INativeInAppSystem _nativeInAppSystem;

        [Inject]
        private IInAppSystem _inAppSystem;

        [Inject]
        private ISalesSystem _salesSystem;

        [Inject]
        private IInGameSystem _inGameSystem;

        protected override void DoStart()
        {
            // The flag is cleared on every start before the systems are initialized.
            dontRunAgain = false;
            _nativeInAppSystem.Initialize();
            _inAppSystem.Initialize();
            _salesSystem.Initialize();
            _inGameSystem.Initialize();
            Complete();
        }
    }
}
