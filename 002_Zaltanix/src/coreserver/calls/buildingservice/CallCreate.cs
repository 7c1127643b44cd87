/*
 * Create building request. Assigning StaticId adds a templateId parameter. After injection the
 * session is added and the command path is set. Id and Time come from the building base, and the
 * Factory creates instances through the container.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCreate : CallBuildingsBase
    {
        public string message = string.Empty;

        public string StaticId
        {
            set { AddParameter("templateId", value); }
        }

        [Inject]
        public void OnInject()
        {            
            AddParameter("session", serverSettings.session);
            command = "BuildingService/Create";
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

        public class Factory : CallCreator<CallCreate>
        { }
    }
}
