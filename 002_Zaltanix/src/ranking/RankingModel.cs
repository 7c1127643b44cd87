using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;

namespace zaltanix.ranking
{
	/// <summary>
	/// Ranking result with the player's position and score plus the list of entries. Enumerating it
	/// walks that list. GetRankingItem throws for an index outside the list, and both accessors
	/// need ranking to be set.
	/// </summary>
	[JsonObject]
	public class RankingModel : IRankingModel, IEnumerable<RankingItemModel>
	{
		public int position{ get; set; }

		public int score{ get; set; }

		public List<RankingItemModel> ranking;

		public int GetRankingCount()
		{
			return ranking.Count;
		}

		public RankingItemModel GetRankingItem( int index )
		{
			return ranking[index];
		}

		public IEnumerator<RankingItemModel> GetEnumerator()
		{
			return ranking.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
