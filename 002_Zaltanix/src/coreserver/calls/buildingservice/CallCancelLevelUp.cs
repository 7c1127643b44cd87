/*
 * Cancel level up building request. After injection it adds the session from the injected settings
 * and sets its command path. Id, Time and buildingId come from the shared building base, and the
 * Factory lets the container create instances.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCancelLevelUp : CallBuildingsBase
    {
        public string message = string.Empty;

        [Inject]
        public void OnInject()
        {            
            AddParameter("session", serverSettings.session);
            command = "/BuildingService/CancelLevelUp";
        }

        #region Events

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }
        #endregion

        public class Factory : CallCreator<CallCancelLevelUp>
        { }
    }
}
