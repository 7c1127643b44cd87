/*
 * Publishes an inspector-assigned ColorLibrary under both its interface and concrete type.
 */
using Zaltanix.Core.Game.Utils;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIColorLibraryInstaller : MonoInstaller
    {
        /// <summary>
        /// Set in the inspector. Both bindings below hand out this exact object rather than
        /// constructing one.
        /// </summary>
        public ColorLibrary colorLibrary;
        public override void InstallBindings()
        {
            Container.Bind<IColorLibrary>().To<ColorLibrary>().FromInstance(colorLibrary).AsSingle();
            Container.Bind<ColorLibrary>().FromInstance(colorLibrary).AsSingle();
        }
    }
}
