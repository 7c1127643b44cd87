/*
 * Task step that calls the injected RestartManager's Restart and marks itself complete as soon as
 * that call returns.
 */
using zaltanix.taskmanager;
using Task = zaltanix.taskmanager.Task;

using Zenject;

namespace zaltanix.kernel
{
    public class TaskRestart : Task
    {
        [Inject] private RestartManager _restartManager;

        protected override void DoStart()
        {
            _restartManager.Restart();
            Complete();
        }
    }
}
