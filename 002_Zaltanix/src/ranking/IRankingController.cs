/*
 * Contracts for getting, expiry-checking and refreshing rankings by id, and for a ranking model
 * that enumerates items and holds a settable position.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace zaltanix.ranking
{
	public interface IRankingController
	{
		IRankingModel GetRanking(string rankingId);

		bool IsRankingExpired(string rankingId);

		void RefreshRanking(string rankingId, OnRefreshRanking successCallback, OnRefreshRanking errorCallback);
	}

	/// <summary>
	/// JsonObject makes Json.NET write implementations as objects by their members, not as arrays,
	/// even though the model is enumerable.
	/// </summary>
	[JsonObject]
	public interface IRankingModel : IEnumerable<RankingItemModel>
	{
		int GetRankingCount();

		RankingItemModel GetRankingItem(int index);

		int position { get; set; }
	}


	public delegate void OnRefreshRanking();
}
