using System;

namespace Zaltanix.Core.Game.Server.Engine
{
    [Serializable]
    public class WebCallJsonEngineSettings
    {
        /// <summary>
        /// Logs each call sent and each reply received.
        /// </summary>
        public bool enableLogs = true;
    }
}
