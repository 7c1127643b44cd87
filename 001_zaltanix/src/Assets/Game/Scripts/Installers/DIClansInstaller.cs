using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Game.Scripts.Warehouses;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Installers
{
    public class DIClansInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindFactory<IClan, ClanFactory>().To<Clan>();

            Container.BindAllInterfacesAndSelf<ClansWarehouse>().To<ClansWarehouse>().AsSingle();

            Container.BindAllInterfacesAndSelf<ClanSystem>().To<ClanSystem>().AsSingle();
        }
    }
}
