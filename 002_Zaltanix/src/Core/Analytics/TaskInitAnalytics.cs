using Zaltanix.Messaging;
using Zenject;
using zaltanix.taskmanager;

namespace Zaltanix.Core.Analytics
{
    public class TaskInitAnalytics : Task
    {
        [Inject]
        private IAnalyticsProvider _analyticsController;

        protected override void DoStart()
        {
            dontRunAgain = true;
            _analyticsController.Initialize();
            Complete();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus && _analyticsController != null)
            {
                _analyticsController.Resume();
            }
        }
    }
}
