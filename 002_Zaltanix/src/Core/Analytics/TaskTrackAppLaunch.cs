using System.Collections.Generic;
using Zaltanix.Messaging;
using Zenject;
using zaltanix.taskmanager;
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace Zaltanix.Core.Analytics
{
    public class TaskTrackAppLaunch : Task
    {
        [Inject]
        private IAnalyticsProvider _analyticsController;

        [Inject]
        private IGameStaticModel _gameStaticModel;

        [Inject]
		private UserController _userController;

        protected override void DoStart()
        {
            _analyticsController.SetUserId(_gameStaticModel.LocalUserId);

            if (_userController.View.Model.isfirstSessionOfDay)
            {
                var dimensions = new Dictionary<string, string>();
                foreach (string resource in _gameStaticModel.Resources)
                {
                    int amount = _userController.GetResourceAmount(resource);
                    dimensions.Add(resource, amount.ToString());
                }
            }

            Complete();
        }
    }
}
