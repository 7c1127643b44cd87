/*
 * Task step that tells the injected kernel to stop its tasks, then completes as soon as that call
 * returns.
 */
using Zaltanix.Kernel;
using zaltanix.taskmanager;
using UnityEngine;
using Task = zaltanix.taskmanager.Task;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskStopKernel : Task
    {
        [Inject] private Kernel _kernel;

        protected override void DoStart()
        {
            _kernel.StopTasks();
            Complete();
        }
    }
}
