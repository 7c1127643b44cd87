using System;
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Game.Scripts.Warehouses;
using zaltanix.coreserver.controllers;
using zaltanix.ranking;
using Zenject;
using Xunit;

namespace Tests
{
    public class SeasonSystemTests
    {
        // The rankings the season's rewards are picked from (the server's refresh is not part of this test).
        class Rankings : IRankingController
        {
            public readonly Dictionary<string, IRankingModel> models = new Dictionary<string, IRankingModel>();
            public IRankingModel GetRanking(string rankingId) => models.TryGetValue(rankingId, out var model) ? model : null;
            public bool IsRankingExpired(string rankingId) => false;
            public void RefreshRanking(string rankingId, OnRefreshRanking ok, OnRefreshRanking error) => ok();
        }

        readonly DiContainer container = new DiContainer();
        readonly ServerTimeController time = new ServerTimeController();
        readonly Rankings rankings = new Rankings();
        readonly SeasonSystem seasons;

        public SeasonSystemTests()
        {
            container.BindFactory<ISeason, SeasonFactory>().To<Season>();
            container.BindFactory<ISeasonReward, SeasonRewardFactory>().To<SeasonReward>();
            container.BindAllInterfacesAndSelf<SeasonsWarehouse>().To<SeasonsWarehouse>().AsSingle();
            container.BindAllInterfacesAndSelf<SeasonRewardsWarehouse>().To<SeasonRewardsWarehouse>().AsSingle();
            container.BindAllInterfacesAndSelf<SeasonSystem>().To<SeasonSystem>().AsSingle();
            container.Bind<ServerTimeController>().FromInstance(time);
            container.Bind<IRankingController>().FromInstance(rankings);
            seasons = container.Resolve<SeasonSystem>();

            AddReward("DAY_PRIZE_TOP1", position: 1);
            AddReward("DAY_PRIZE_TOP50", percentage: 50);
            AddReward("WEEK_PRIZE_ELO", minElo: 1000, maxElo: 2000);
            AddSeason("DAY", ESeasonPeriod.DAILY, 3600, "DAY_PRIZE", "R_DAY");
            AddSeason("WEEK", ESeasonPeriod.WEEKLY, 0, "WEEK_PRIZE", "R_WEEK");
            container.Resolve<IWarehouse<ISeason>>().ResolveAllReferences();
        }

        void AddReward(string id, int position = 0, float percentage = 0, int minElo = 0, int maxElo = 0)
        {
            var reward = container.Resolve<SeasonRewardFactory>().Create();
            reward.AssociateWith(new SeasonRewardStaticModel { id = id, position = position, percentage = percentage, min_elo = minElo, max_elo = maxElo });
            container.Resolve<IWarehouse<ISeasonReward>>().Register(id, reward);
        }

        void AddSeason(string id, ESeasonPeriod period, int preSeason, string prizesPrefix, params string[] rankingNames)
        {
            var season = container.Resolve<SeasonFactory>().Create();
            season.AssociateWith(new SeasonStaticModel { id = id, period = period, pre_season_duration = preSeason, prizes_prefix = prizesPrefix, rankings = rankingNames });
            container.Resolve<IWarehouse<ISeason>>().Register(id, season);
        }

        static RankingModel Ranking(params (string user, int score)[] items) =>
            new RankingModel { ranking = items.Select(i => new RankingItemModel { id_user = i.user, ranking_score = i.score }).ToList() };

        [Fact]
        public void ADailySeasonStartsAfterItsPreSeasonAndFinishesAtMidnight()
        {
            int today = DateTime.UtcNow.Date.ToTimestamp();

            time.ServerReferenceTime = today + 1800;
            Assert.True(seasons.IsPreSeason("DAY"));
            Assert.False(seasons.HasStarted("DAY"));
            Assert.InRange(seasons.CalculatePreSeasonSecondsRemaining("DAY"), 1799, 1800);

            time.ServerReferenceTime = today + 7200;
            Assert.False(seasons.IsPreSeason("DAY"));
            Assert.True(seasons.HasStarted("DAY"));
            Assert.False(seasons.HasFinished("DAY"));
            Assert.Equal(86400 - 3600, seasons.CalculateDuration("DAY"));
            Assert.Equal("DAY", seasons.GetFirstNotFinishedSeason().Id);

            time.ServerReferenceTime = today + 86400 + 5;
            Assert.True(seasons.HasFinished("DAY"));
            Assert.Equal("WEEK", seasons.GetFirstNotFinishedSeason().Id);
        }

        [Fact]
        public void RewardsGoByPositionPercentageAndElo()
        {
            rankings.models["R_DAY"] = Ranking(("u0", 900), ("u1", 800), ("u2", 700), ("u3", 600), ("u4", 500));
            rankings.models["R_WEEK"] = Ranking(("u0", 2500), ("u1", 1500), ("u2", 900));

            Assert.Equal("DAY_PRIZE_TOP1", seasons.SelectReward("u0", "R_DAY", "DAY").Id);
            Assert.Equal("DAY_PRIZE_TOP50", seasons.SelectReward("u2", "R_DAY", "DAY").Id);
            Assert.Null(seasons.SelectReward("u4", "R_DAY", "DAY"));
            Assert.Equal("WEEK_PRIZE_ELO", seasons.SelectRewards("u1", "WEEK").Single().Id);
            Assert.Null(seasons.SelectRewards("u0", "WEEK").Single());
        }
    }
}
