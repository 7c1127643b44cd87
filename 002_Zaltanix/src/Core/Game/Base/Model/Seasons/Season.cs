using System.Collections;
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class Season : ISeason
    {
        private readonly List<ISeasonReward> _rewards = new List<ISeasonReward>();

        public string Id { get { return Data.id; } set { Data.id = value; } }
        public SeasonStaticModel Data { get; private set; }

        public ESeasonPeriod Period => Data.period;
        public int PreSeasonDuration => Data.pre_season_duration;
        public int RankingsCount => Data.rankings == null ? 0 : Data.rankings.Length;
        public string PrizesPrefix => Data.prizes_prefix;

        public virtual void AssociateWith(SeasonStaticModel data)
        {
            Data = data;
        }

        public string GetRankingName(int index)
        {
            return Data.rankings[index];
        }

        public bool HasReward(ISeasonReward reward)
        {
            return _rewards.Contains(reward);
        }

        public void AddReward(ISeasonReward reward)
        {
            _rewards.Add(reward);
        }

        public IEnumerator<ISeasonReward> GetEnumerator()
        {
            return _rewards.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
