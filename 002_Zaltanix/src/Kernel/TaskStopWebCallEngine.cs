/*
 * Task step that stops the injected web call engine and completes as soon as Stop returns, without
 * waiting any further.
 */
using zaltanix.coreserver.engine;
using UnityEngine;
using zaltanix.taskmanager;
using Task = zaltanix.taskmanager.Task;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskStopWebCallEngine : Task
    {
        [Inject] private IWebCallEngine _webEngine;

        protected override void DoStart()
        {
            _webEngine.Stop();
            Complete();
        }
    }
}
