/*
 * Task that calls Disable on the game controller and then completes immediately.
 */
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.idlecats
{
    public class TaskEndGame : Task
    {
        [Inject] private GameController _gameController;
        
        protected override void DoStart()
        {
            _gameController.Disable();
            Complete();
        }
    }
}
