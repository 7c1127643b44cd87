/*
 * Defines the boost building request and the base class shared by building service requests. The
 * base injects the local player model, the dynamic data and the server settings, and turns
 * assignments to Time and Id into request parameters. Subclasses such as the boost call add the
 * session and their own command path once injection finishes.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallBoost : CallBuildingsBase
    {
        public string message = string.Empty;

        [Inject]
        public void OnInject()
        {            
            AddParameter("session", serverSettings.session);
            command = "/BuildingService/Boost";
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

        public class Factory : CallCreator<CallBoost>
        { }
    }
    
    public class CallBuildingsBase : CallBase
    {
        [JsonIgnore]
        public int Time
        {
            // The parameter keys here are capitalized, unlike the lowercase keys used by the chest
            // and character calls.
            set { AddParameter("Time", value.ToString()); }
        }

        [JsonIgnore]
        public string Id
        {
            set { AddParameter("Id", value); }
        }
    
        [Inject(Id = "localplayer")]
        public corebase.user.UserModel player;
    
        [Inject(Id = "localplayer")]
        public corebase.IGameDynamicModel  dynamicData;
    
        [Inject] 
        public CoreServerSettings serverSettings;
        
        public string buildingId;
    }
}
