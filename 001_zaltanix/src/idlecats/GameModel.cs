/*
 * Plain mutable game state for the idle farm: money totals, silo data, bonus multipliers, timers,
 * research entries and quest slots. A few helpers read and update it. Lookups that find nothing
 * return -1 or null instead of throwing.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace zaltanix.idlecats
{
    public class GameModel
    {
        public int timestamp;
        public double currentMoney;
        public double moneyEarnings;
        public double baseMoneyEarnings;
        public double totalMoneyEarned;
        public SilosModel silos;
        public double infinitySeeds;
        public float infinitySeedBonus;
        public int finishVideoPowerUpTimestamp;
        public bool videoPrizeToCollect;
        public bool multiFarmTap;
        public int holdPlants;
        public float siloDurationIncrease;
        public int videoPowerUpTimeIncrease;
        public int maxVideoPowerUpTimeIncrease;
        public float infinitySeedBonusIncrease;
        public float infinitySeedEarnedMultiplier;
        public float crowRewardBonusMultiplier;
        public List<ResearchModel> premiumResearches = new List<ResearchModel>();
        public Dictionary<string, int> tutorialProgress = new Dictionary<string, int>();
        public Dictionary<BoosterStaticModel.eBoosterId, int> boosterEndTimestamps = new Dictionary<BoosterStaticModel.eBoosterId, int>();
        public LocalQuestModel currentLocalQuest;
        public Quest currentQuest;
        public LocalQuestModel currentLocalChallenge;
        public Quest currentChallenge;
        public Dictionary<int, LocalQuestModel> currentLocalChallenges = new Dictionary<int, LocalQuestModel>();

        /// <summary>
        /// Both counters move together. For example, adding 50 to currentMoney 100 and
        /// totalMoneyEarned 900 gives 150 and 950.
        /// </summary>
        public void AddMoney(double moneyAdded)
        {
            currentMoney += moneyAdded;
            totalMoneyEarned += moneyAdded;
        }
        
        /// <summary>
        /// Returns -1 when no end time has been stored for the booster.
        /// </summary>
        public int GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId id)
        {
            if (boosterEndTimestamps.ContainsKey(id))
            {
                return boosterEndTimestamps[id];
            }

            return -1;
        }
        
        /// <summary>
        /// Returns -1 for a tutorial with no recorded progress.
        /// </summary>
        public int GetTutorialProgress(string tutorialId)
        {
            if (tutorialProgress.ContainsKey(tutorialId))
            {
                return tutorialProgress[tutorialId];
            }

            return -1;
        }

        /// <summary>
        /// Progress only rises. The first value for a tutorial is stored as given, a later value
        /// replaces it only if it is larger, and once the stored value is 100000 it never changes.
        /// For example, stored 3 followed by 2 keeps 3, and a following 5 stores 5.
        /// </summary>
        public void SetTutorialProgress(string tutorialId, int progress)
        {
            if (tutorialProgress.ContainsKey(tutorialId))
            {
                var currentProgress = tutorialProgress[tutorialId];

                if (currentProgress != 100000 && progress > currentProgress)
                {
                    tutorialProgress[tutorialId] = progress;
                }
            }
            else
            {
                tutorialProgress.Add(tutorialId, progress);
            }
        }
        
        /// <summary>
        /// Linear search of the list by templateId that returns the first match or null.
        /// </summary>
        public ResearchModel GetResearchByTemplateId(string templateId)
        {
            for (int i = 0; i < premiumResearches.Count; i++)
            {
                var model = premiumResearches[i];
                if (model.templateId == templateId)
                    return model;
            }

            return null;
        }
    }
}
