/*
 * Defines the serialized shape of a player save: per-farm levels, plants, crop and vehicle levels,
 * research levels by template id, and game-wide currency, timers, tutorial, quest, booster and
 * challenge data. SaveSystem fills it from the live models and writes it as JSON.
 * CreateStarterSave builds the minimal one-farm save.
 */
using System.Collections.Generic;

namespace zaltanix.idlecats
{
	public class SaveFarmModel
	{
		public int level;

		// Crops.
		public double plants;
		public int[] cropLevels;
		public int[] vehicleLevels;
		/// <summary>
		/// Keyed by research template id; SaveSystem stores only researches above level 0.
		/// </summary>
		public Dictionary<string, int> researchLevels;
		public int fruitLevelDiscovered;
	}

	public class SaveModel
	{
        public SaveFarmModel[] farms;

        // General.
        public double money;
        public double prestige;
        // General farming
        public int silos;
        public double infinitySeeds;

        public double totalMoneyEarned;

        public int finishVideoPowerUpTimestamp;
        public bool videoPrizeToCollect;

        /// <summary>
        /// SaveSystem writes the server timestamp here when saving.
        /// </summary>
        public int timestamp;

        public Dictionary<string, int> tutorialProgress = new Dictionary<string, int>();

        public LocalQuestModel currentQuest;
        
        public Dictionary<BoosterStaticModel.eBoosterId, int> boosterEndTimestamps = new Dictionary<BoosterStaticModel.eBoosterId, int>();
        
        public Dictionary<int, LocalQuestModel> currentLocalChallenges = new Dictionary<int, LocalQuestModel>();

        public static SaveModel CreateStarterSave()
        {
            var saveModel = new SaveModel();

            saveModel.silos = 1;

            saveModel.farms = new SaveFarmModel[1];
            // The starter save carries -1 instead of a server time.
            saveModel.timestamp = -1;
            var farmModel = new SaveFarmModel();
            saveModel.farms[0] = farmModel;

            // One farm with one crop and one vehicle at level 0; money and other counters stay 0
            // and researchLevels stays null.
            farmModel.cropLevels = new[] { 0 };
            farmModel.vehicleLevels = new[] { 0 };

            return saveModel;
        }
	}
}
