/*
 * Binds the RankingSettings asset assigned in the inspector so that other classes can have it
 * injected.
 */
using zaltanix.corebase;
using zaltanix.ranking;
using Zenject;

namespace zaltanix.ranking
{
    public class DIRankingInstaller : MonoInstaller
    {
        public RankingSettings rankingSettings;

        public override void InstallBindings()
        {
            Container.Bind<RankingSettings>().FromInstance(rankingSettings);
        }
    }
}
