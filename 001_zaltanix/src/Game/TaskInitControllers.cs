/*
 * Startup task that initializes the pooled controller bound in DIControllerInstaller and then
 * completes synchronously.
 */
using Zaltanix.Frameworks.MVC;
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.game
{
    public class TaskInitControllers : Task
    {
        [Inject]
        PooledByTypeController pooledByTypeController;

        protected override void DoStart()
        {
            // Sets the base task's dontRunAgain flag before initializing.
            dontRunAgain = true;
            pooledByTypeController.Initialize();
            Complete();
        }
    }
}
