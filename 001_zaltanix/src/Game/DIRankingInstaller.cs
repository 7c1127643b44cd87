using zaltanix.ranking;
using Zenject;
using zaltanix.character;
using Zaltanix.Game.pusher;
using Zaltanix.Game.Services.Ranking;

namespace Zaltanix.Game
{
    public class DIRankingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IRankingController>().To<RankingController>().FromResolve();

            Container.Bind<RankingController>().AsSingle().NonLazy();
        }
    }
}
