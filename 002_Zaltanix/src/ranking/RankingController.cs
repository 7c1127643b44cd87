/*
 * Caches ranking models by id for use by callers. Json.NET fills the cache through the rankings
 * setter, which also stamps each incoming id with the time since startup. IsRankingExpired
 * compares that stamp against the configured duration. RefreshRanking runs a server call and
 * reports its outcome through optional callbacks.
 */
using System.Collections.Generic;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;

namespace zaltanix.ranking
{
	public class RankingController<TRanking> : IRankingController where TRanking : IRankingModel
	{

		/// <summary>
		/// Replace makes Json.NET build a new dictionary and pass it to the setter, instead of
		/// adding into the one the getter returns.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TRanking> rankings {
			get {
				return _ranking;
			}
			set {
				// Ids present in the incoming data replace old entries and get a fresh stamp. Ids
				// not present keep their previous entries and stamps.
				foreach (var rankingKey in value.Keys) {
					_ranking.Remove (rankingKey);
					_lastRankingRefresh [rankingKey] = Time.realtimeSinceStartup;
				}
				_jsonSystem.PopulateDictionary (_ranking, value);
			}
		}

		[Inject]
		private zaltanix.json.IJsonSystem _jsonSystem;
		[Inject]
		private RankingSettings _rankingSettings;
		[Inject]
		private CallFactory _callFactory;

		private Dictionary<string, TRanking> _ranking = new Dictionary<string, TRanking> ();
		private Dictionary<string, float> _lastRankingRefresh = new Dictionary<string, float> ();

		public RankingController ()
		{

		}

		public IRankingModel GetRanking (string rankingId)
		{
			TRanking ranking;
			// An unknown id leaves the default of TRanking, which is null for reference types.
			this.rankings.TryGetValue (rankingId, out ranking);
			return ranking;
		}

		public bool IsRankingExpired (string rankingId)
		{
			// An id never stamped counts as expired. Example: stamped at 100 s, now 150 s,
			// duration 60 gives 50 < 60, so it is not expired.
			if (_lastRankingRefresh.ContainsKey (rankingId)
			    && (Time.realtimeSinceStartup - _lastRankingRefresh [rankingId]) < _rankingSettings.expirationDuration) {
				return false;
			}

			return true;
		}

		public void RefreshRanking (string rankingId, OnRefreshRanking successCallback, OnRefreshRanking errorCallback)
		{
			// Each callback may be null, in which case that outcome is simply ignored.
			var call = _callFactory.Create<CallRefreshRanking> ();
			call.Call (
				(CallBase callObject) => {
					if (successCallback != null) {
						successCallback();
					}
				},
				(CallBase callObject) => {
					if (errorCallback != null) {
						errorCallback();
					}
				}
			);
		}
	}
}
