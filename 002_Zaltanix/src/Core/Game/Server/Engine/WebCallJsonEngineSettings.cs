using System;

namespace Zaltanix.Core.Game.Server.Engine
{
    // The web call engine's entry of DebugSettings: its callers hold it and read no value of it.
    [Serializable]
    public class WebCallJsonEngineSettings
    {
    }
}
