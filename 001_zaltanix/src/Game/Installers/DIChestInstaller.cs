/*
 * Registers ChestSystem as one shared instance under all its interfaces. ChestFactory builds a new
 * ChestModel per call.
 */
using zaltanix.corebase;
using zaltanix.chests;
using Zaltanix.Kernel;
using Zenject;


namespace Zaltanix.Game.Installers
{
    public class DIChestInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<ChestSystem>().To<ChestSystem>().AsSingle();
            // Each ChestFactory.Create returns a fresh ChestModel.
            Container.BindFactory<ChestModel, ChestFactory>().To<ChestModel>();
        }
    }
}
