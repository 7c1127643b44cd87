using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// The server's clock: the time of the last reply plus the time run since.
    /// </summary>
    public class ServerTimeController
    {
        private int _serverReferenceTime = DateTime.UtcNow.ToTimestamp();
        private float _localReferenceTime = UnityEngine.Time.realtimeSinceStartup;

        public int ServerReferenceTime
        {
            get { return _serverReferenceTime; }
            set
            {
                _serverReferenceTime = value;
                _localReferenceTime = UnityEngine.Time.realtimeSinceStartup;
            }
        }

        public int Time
        {
            get { return GetServerTimestamp(); }
        }

        public int GetServerTimestamp()
        {
            return _serverReferenceTime + (int) (UnityEngine.Time.realtimeSinceStartup - _localReferenceTime);
        }

        public DateTime GetServerTime()
        {
            return GetServerTimestamp().ToDate();
        }
    }
}
