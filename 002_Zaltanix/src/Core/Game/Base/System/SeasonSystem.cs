/*
 * Computes the time windows of ranking seasons and picks season rewards from a user's ranking
 * entry. Each season's period (daily, weekly or monthly) picks a window that starts at the current
 * UTC day, Monday-anchored week or month and ends one period later, so all results are relative to
 * the current moment. The window start can be shifted later by the season's pre-season duration.
 * Duration, elapsed, remaining and state queries combine those start and end points with the
 * server timestamp. Rewards are chosen by checking a season's rewards against the user's entry in
 * a ranking fetched by id.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zenject;
using zaltanix.coreserver.controllers;
using zaltanix.ranking;

namespace Zaltanix.Core.Game.Base.System
{
    /// <summary>
    /// Sistema responsável por realizar operações referentes a temporadas.
    /// </summary>
    public class SeasonSystem : IInitializable
    {
        /// <summary>
        /// Source of seasons by id; GetFirstNotFinishedSeason also enumerates it in its own order.
        /// </summary>
        [Inject] private IWarehouse<ISeason> _seasonsWarehouse;
        /// <summary>
        /// Supplies the ranking whose entries are checked against reward requirements.
        /// </summary>
        [Inject] private IRankingController _rankingController;
        /// <summary>
        /// Gives the current time for elapsed and finished checks, while period boundaries are
        /// built from DateTime.UtcNow.
        /// </summary>
        [Inject] private ServerTimeController _serverTimeController;

        #region IInitializable

        public void Initialize()
        {
            
        }

        #endregion

        /// <summary>
        /// Retorna a temporada de ranking na qual o usuário está atualmente.
        /// </summary>
        /// <returns>Retorna a temporada que está ocorrendo</returns>
        public ISeason GetFirstNotFinishedSeason()
        {
            ISeason firstNotFinishedSeason = null;
            
            // Returns the first non-null season, in warehouse enumeration order, whose current
            // period window is not over; returns null when none qualifies or the warehouse is
            // empty.
            foreach (var season in _seasonsWarehouse)
            {
                if (season == null)
                {
                    continue;
                }

                // HasFinished looks the season up again by Id and checks only its period, so
                // seasons sharing a period get the same answer.
                if (HasFinished(season.Id))
                {
                    continue;
                }

                firstNotFinishedSeason = season;   
                break;
            }
            
            return firstNotFinishedSeason;
        }

        /// <summary>
        /// Calcula a duração da temporada em segundos informada pelo ID.
        /// </summary>
        /// <returns>Retorna a duração em segundos da temporada</returns>
        public int CalculateDuration(string seasonId, bool includePreSeason = false)
        {
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return 0;
            }

            var startTime = 0;
            var endTime = 0;
            // With includePreSeason false the start moves later by PreSeasonDuration, covering
            // only the real season; with true no offset is added. E.g. a daily season with
            // PreSeasonDuration 3600 gives 82800 (false) or 86400 (true).
            var preSeasonDuration = includePreSeason ? 0 : season.PreSeasonDuration;

            // A period not listed below leaves both points at 0, so the result is 0.
            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    startTime = CalculateStartTimeForDailySeason(preSeasonDuration);
                    endTime = CalculateEndTimeForDailySeason();
                    break;
                case ESeasonPeriod.WEEKLY:
                    startTime = CalculateStartTimeForWeeklySeason(preSeasonDuration);
                    endTime = CalculateEndTimeForWeeklySeason();
                    break;
                case ESeasonPeriod.MONTHLY:
                    startTime = CalculateStartTimeForMonthlySeason(preSeasonDuration);
                    endTime = CalculateEndTimeForMonthlySeason();
                    break;
            }

            return endTime - startTime;
        }

        /// <summary>
        /// Calcula a duração em segundos da pré-temporada da temporada informada pelo ID.
        /// </summary>
        /// <returns>Retorna a duração em segundos da pré-temporada da temporada</returns>
        public int CalculatePreSeasonDuration(string seasonId)
        {
            // The two calls differ only in the pre-season offset, so for a daily, weekly or
            // monthly season the difference equals PreSeasonDuration; a missing season yields 0.
            var duration = CalculateDuration(seasonId, true);
            var realDuration = CalculateDuration(seasonId, false);

            return duration - realDuration;
        }

        /// <summary>
        /// Calcula o tempo decorrido em segundos de uma temporada informada pelo ID.
        /// </summary>
        /// <returns>Retorna o tempo decorrido em segundos da temporada</returns>
        public int CalculateSecondsElapsed(string seasonId, bool includePreSeason = false)
        {
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return 0;
            }
            
            var startTime = 0;
            // Same offset rule as CalculateDuration: with false, elapsed is measured from the real
            // start and is negative during the pre-season.
            var preSeasonDuration = includePreSeason ? 0 : season.PreSeasonDuration;

            // For an unlisted period startTime stays 0 and the result is the raw server timestamp.
            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    startTime = CalculateStartTimeForDailySeason(preSeasonDuration);
                    break;
                case ESeasonPeriod.WEEKLY:
                    startTime = CalculateStartTimeForWeeklySeason(preSeasonDuration);
                    break;
                case ESeasonPeriod.MONTHLY:
                    startTime = CalculateStartTimeForMonthlySeason(preSeasonDuration);
                    break;
            }

            return _serverTimeController.GetServerTimestamp() - startTime;
        }

        /// <summary>
        /// Calcula a diferença de segundos restantes em uma temporada informada pelo ID.
        /// </summary>
        /// <returns>Retorna a diferença em segundos restantes em uma temporada</returns>
        public int CalculateSecondsRemaining(string seasonId)
        {
            var duration = CalculateDuration(seasonId);
            var secondsElapsed = CalculateSecondsElapsed(seasonId);

            // Both terms use the same shifted start, which cancels: (end - start) - (now - start)
            // = end - now. E.g. a daily season checked at 18:00 UTC leaves 21600 seconds.
            return duration - secondsElapsed;
        }

        /// <summary>
        /// Calcula a diferença de segundos restantes em uma pré-temporada informada pelo ID.
        /// </summary>
        /// <returns>Retorna a diferença em segundos restantes em uma pré-temporada</returns>
        public int CalculatePreSeasonSecondsRemaining(string seasonId)
        {
            var preSeasonDuration = CalculatePreSeasonDuration(seasonId);
            // Elapsed is measured from the period boundary here, since the pre-season runs from
            // that boundary for PreSeasonDuration seconds.
            var secondsElapsed = CalculateSecondsElapsed(seasonId, true);

            // Once the pre-season is over, the result is clamped to 0 instead of going negative.
            if (secondsElapsed > preSeasonDuration)
            {
                return 0;
            }
            
            return preSeasonDuration - secondsElapsed;
        }

        /// <summary>
        /// Verifica se uma temporada informada pelo ID já começou de fato ou está na pré-temporada.
        /// </summary>
        /// <returns>Verdadeiro se a temporada começou de fato (sem considerar o tempo de pré-temporada), caso contrário, falso</returns>
        public bool HasStarted(string seasonId)
        {
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return false;
            }

            // Elapsed from the shifted start becomes non-negative once now reaches boundary +
            // PreSeasonDuration. E.g. a weekly season with a 7200-second pre-season counts as
            // started from Monday 02:00 UTC.
            return CalculateSecondsElapsed(seasonId) >= 0;
        }

        /// <summary>
        /// Verifica se uma temporada informada pelo ID está na pré-temporada.
        /// </summary>
        /// <returns>Verdadeiro se a temporada estiver na pré-temporada, caso contrário, falso</returns>
        public bool IsPreSeason(string seasonId)
        {
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return false;
            }
            
            var preSeasonDuration = CalculatePreSeasonDuration(seasonId);
            var secondsElapsed = CalculateSecondsElapsed(seasonId, true);

            // True from the period boundary up to, but not including, boundary +
            // PreSeasonDuration; with PreSeasonDuration 0 it is never true.
            return secondsElapsed < preSeasonDuration;
        }

        /// <summary>
        /// Verifica se a temporada de ranking informada pelo ID já terminou.
        /// </summary>
        /// <returns>Verdadeiro se a temporada já terminou, caso contrário, falso</returns>
        public bool HasFinished(string seasonId)
        {
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return false;
            }

            // Only the period decides; the end point is the next UTC day, week or month boundary.
            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    return HasFinishedDailySeason();

                case ESeasonPeriod.WEEKLY:
                    return HasFinishedWeeklySeason();

                case ESeasonPeriod.MONTHLY:
                    return HasFinishedMonthlySeason();

                // Periods not listed are reported as not finished.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Seleciona as recompensas da temporada para um usuário especificado pelo ID.
        /// </summary>
        public IEnumerable<ISeasonReward> SelectRewards(string userId, string seasonId)
        {
            // Lazy iterator: the lookup runs on first enumeration, and it yields one entry per
            // non-empty ranking name. An entry is null when SelectReward finds no match.
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                yield break;
            }

            for (var i = 0; i < season.RankingsCount; i++)
            {
                var rankingName = season.GetRankingName(i);
                
                if (string.IsNullOrEmpty(rankingName))
                {
                    continue;
                }

                yield return SelectReward(userId, rankingName, seasonId);
            }
        }

        /// <summary>
        /// Seleciona uma recompensa de uma temporada para um usuário especificado pelo ID.
        /// </summary>
        public ISeasonReward SelectReward(string userId, string rankingId, string seasonId)
        {
            var season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return null;
            }

            var ranking = _rankingController.GetRanking(rankingId);
            if (ranking == null)
            {
                return null;
            }

            // Rewards are tried in the season's enumeration order and the first one that passes is
            // returned, so that order sets priority.
            foreach (var reward in season)
            {
                var hasReqByElo = reward.MinElo > 0 || reward.MaxElo > 0;
                var hasReqByPosition = reward.Position > 0;
                var hasReqByPercentage = reward.Percentage > 0;

                // Each reward is judged by one requirement only: Elo if MinElo or MaxElo is
                // positive, else position, else percentage. A reward with none of these never
                // matches.
                if (hasReqByElo)
                {
                    if (IsValidRewardByElo(userId, ranking, reward))
                    {
                        return reward;
                    }
                }
                else if (hasReqByPosition)
                {
                    if (IsValidRewardByPosition(userId, ranking, reward))
                    {
                        return reward;
                    }
                }
                else if (hasReqByPercentage)
                {
                    if (IsValidRewardByPercentage(userId, ranking, reward))
                    {
                        return reward;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The user passes when their index is at most Position - 1; e.g. Position 3 accepts
        /// indices 0, 1 and 2. A user absent from the ranking fails.
        /// </summary>
        private static bool IsValidRewardByPosition(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (var i = 0; i < ranking.GetRankingCount(); i++)
            {
                var rankingItem = ranking.GetRankingItem(i);
                if (rankingItem.id_user != userId)
                {
                    continue;
                }

                if (i <= reward.Position - 1)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsValidRewardByPercentage(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (var i = 0; i < ranking.GetRankingCount(); i++)
            {
                var rankingItem = ranking.GetRankingItem(i);
                if (rankingItem.id_user != userId)
                {
                    continue;
                }

                // Scales the index so the first entry is 0 and the last 100; e.g. index 2 of 11
                // entries gives 20, which passes when Percentage is at least 20. With one entry
                // the float division is 0/0, giving NaN, and the comparison is false.
                var percentage = (float) i / (ranking.GetRankingCount() - 1) * 100f;
                if (percentage <= reward.Percentage)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsValidRewardByElo(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (var i = 0; i < ranking.GetRankingCount(); i++)
            {
                var rankingItem = ranking.GetRankingItem(i);
                if (rankingItem.id_user != userId)
                {
                    continue;
                }

                // Half-open range: MinElo inclusive, MaxElo exclusive; e.g. with 1000 and 1500, a
                // score of 1000 passes but 1500 does not.
                if (rankingItem.ranking_score >= reward.MinElo && rankingItem.ranking_score < reward.MaxElo)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The finished checks compare server time against period ends built from the local UTC
        /// clock.
        /// </summary>
        private bool HasFinishedDailySeason()
        {
            var currentTime = _serverTimeController.GetServerTimestamp();
            var endTime = CalculateEndTimeForDailySeason();

            return currentTime >= endTime;
        }

        private bool HasFinishedWeeklySeason()
        {
            var currentTime = _serverTimeController.GetServerTimestamp();
            var endTime = CalculateEndTimeForWeeklySeason();

            return currentTime >= endTime;
        }

        private bool HasFinishedMonthlySeason()
        {
            var currentTime = _serverTimeController.GetServerTimestamp();
            var endTime = CalculateEndTimeForMonthlySeason();

            return currentTime >= endTime;
        }

        /// <summary>
        /// Returns the current UTC midnight as a timestamp, plus the offset passed in.
        /// </summary>
        private static int CalculateStartTimeForDailySeason(int preSeasonDuration = 0)
        {
            var now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
            var date = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

            return date.ToTimestamp() + preSeasonDuration;
        }

        /// <summary>
        /// Uses the Monday-anchored start of the current UTC week, plus the offset.
        /// </summary>
        private static int CalculateStartTimeForWeeklySeason(int preSeasonDuration = 0)
        {
            var now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
            var date = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

            return date.StartOfWeek(DayOfWeek.Monday).ToTimestamp() + preSeasonDuration;
        }

        private static int CalculateStartTimeForMonthlySeason(int preSeasonDuration = 0)
        {
            // Uses the first day of the current UTC month, plus the offset.
            return new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1).ToTimestamp() + preSeasonDuration;
        }

        private static int CalculateEndTimeForDailySeason()
        {
            var now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
            // Midnight that begins the next UTC day.
            var date = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(1);

            return date.ToTimestamp();
        }

        private static int CalculateEndTimeForWeeklySeason()
        {
            var now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
            var date = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

            // Seven days after the Monday start, which is the next week's start.
            return date.StartOfWeek(DayOfWeek.Monday).AddDays(7).ToTimestamp();
        }

        private static int CalculateEndTimeForMonthlySeason()
        {
            var startOfCurrentMonth = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);
            // AddMonths handles month lengths and year rollover, e.g. December moves to January of
            // the next year.
            var endOfCurrentMonth = startOfCurrentMonth.AddMonths(1);

            return endOfCurrentMonth.ToTimestamp();
        }
    }
}
