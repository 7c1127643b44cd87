/*
 * Startup task that completes immediately without doing any work.
 */
using zaltanix.taskmanager;
using zaltanix.corebase;
using zaltanix.kernel;
using Zenject;
using Zaltanix.Kernel;

namespace zaltanix.game
{
    public class TaskInitRegionChat : Task
    {
        protected override void DoStart()
        {
            Complete();
        }
    }
}
