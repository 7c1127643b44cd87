/*
 * Makes IRankingController resolve to the single eagerly created RankingController.
 */
using zaltanix.ranking;
using Zenject;

namespace Zaltanix.Game
{
    public class DIRankingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // FromResolve forwards to the concrete binding below instead of creating a second
            // controller.
            Container.Bind<IRankingController>().To<RankingController>().FromResolve();

            Container.Bind<RankingController>().AsSingle().NonLazy();
        }
    }
}
