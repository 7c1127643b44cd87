/*
 * Exposes the web call engine and assertion system settings, edited on a ScriptableObject asset,
 * to Zenject injection.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Frameworks.Assertion.Systems;

namespace Zaltanix.Core.Game
{
    [CreateAssetMenu(fileName = "DebugSettings", menuName = "Installers/Debug Settings")]
    public class DebugSettings : ScriptableObjectInstaller
    {
        public WebCallJsonEngineSettings WebCallEngineSettings;
        public AssertionSystemSettings AssertionSystem;

        public override void InstallBindings()
        {
            // BindInstance registers these exact objects, so every consumer injected with these
            // types sees the asset's values.
            Container.BindInstance(WebCallEngineSettings);
            Container.BindInstance(AssertionSystem);
        }
    }
}
