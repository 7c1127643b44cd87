/*
 * Joins a research's per-player state with its static definition, and computes prices and display
 * text from them. The id and level come from the dynamic part, while the template id, type and
 * tier come from the static part. Prices are looked up in a jagged table and the level is clamped
 * to the last entry. Two switches on the research type format either the per-level step or the
 * total bonus at the current level, using a different unit for each group of types.
 */
using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class ResearchModel
    {
        public const int PREMIUM_TIER = -1;

        public ResearchDynamicModel dynamicModel { get; private set; }
        public ResearchStaticModel staticModel { get; private set; }

        public int id
        {
            get { return dynamicModel.id; }
        }

        public string templateId
        {
            get { return staticModel.id; }
        }

        public int level
        {
            get { return dynamicModel.level; }
            set { dynamicModel.level = value; }
        }

        public ResearchStaticModel.eResearchType type
        {
            get { return staticModel.type; }
        }

        public int tier
        {
            get { return staticModel.tier; }
        }

        public ResearchModel(ResearchDynamicModel newDynamicModel, ResearchStaticModel newStaticModel)
        {
            Init(newDynamicModel, newStaticModel);
        }

        /// <summary>
        /// Both parts are replaced by reference, so setting level writes straight into the
        /// ResearchDynamicModel passed in.
        /// </summary>
        public void Init(ResearchDynamicModel newDynamicModel, ResearchStaticModel newStaticModel)
        {
            dynamicModel = newDynamicModel;
            staticModel = newStaticModel;
        }

        public double GetPrice(int typeIndex)
        {
            return GetPrice(typeIndex, level);
        }

        /// <summary>
        /// prices[typeIndex] selects one price row. A level past its end uses the last price: with
        /// 5 entries, level 7 gives index 4. A negative priceLevel stays negative and indexes out
        /// of range.
        /// </summary>
        public double GetPrice(int typeIndex, int priceLevel)
        {
            double[] priceArray = staticModel.prices[typeIndex];
            int levelIndex = Mathf.Min(priceLevel, priceArray.Length - 1);
            double price = priceArray[levelIndex];
            return price;
        }

        /// <summary>
        /// Same clamping as the instance overload, applied to a row supplied by the caller.
        /// </summary>
        public static double GetPrice(double[] prices, int priceLevel)
        {
            int levelIndex = Mathf.Min(priceLevel, prices.Length - 1);
            double price = prices[levelIndex];
            return price;
        }

        /// <summary>
        /// Formats the per-level step bonus_per_level without the level. TAP_VALUE_MULT,
        /// PRO_LICENSE and MAX_TYPE fall through to an empty string.
        /// </summary>
        public string GetDescriptionValue()
        {
            double bonus = staticModel.bonus_per_level;

            switch (type)
            {
                case ResearchStaticModel.eResearchType.FRUITS_MULT:
                case ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT:
                case ResearchStaticModel.eResearchType.MAX_PLANTS_MULT:
                case ResearchStaticModel.eResearchType.RESISTANCE_REGEN_MULT:
                case ResearchStaticModel.eResearchType.VEHICLE_CAPACITY_MULT:
                case ResearchStaticModel.eResearchType.PLANTS_PER_MIN_MULT:
                case ResearchStaticModel.eResearchType.BUILDING_COST_MULT:
                case ResearchStaticModel.eResearchType.VEHICLE_COST_MULT:
                case ResearchStaticModel.eResearchType.RESEARCH_COST_MULT:
                case ResearchStaticModel.eResearchType.PLANTS_PER_MIN_MULT_NOT_PLAYING:
                case ResearchStaticModel.eResearchType.INFINITY_SEED_BONUS_INCR:
                case ResearchStaticModel.eResearchType.INFINITY_SEED_EARNED_MULT:
                case ResearchStaticModel.eResearchType.CROW_REWARD_BONUS_MULT:
                    // Fractional multipliers are shown as whole percents: 0.25 gives 25. The value
                    // is floored, so 0.999 gives 99.
                    return ((int) Math.Floor(bonus * 100)).ToDotSeparated("N0");
                case ResearchStaticModel.eResearchType.MAX_TAP_VALUE_INCR:
                    // Plain double text with no rounding, so 0.5 stays "0.5".
                    return bonus.ToString();
                case ResearchStaticModel.eResearchType.MAX_RESISTANCE:
                case ResearchStaticModel.eResearchType.PLANTS_INCR_PER_MIN:
                case ResearchStaticModel.eResearchType.MAX_VEHICLES:
                case ResearchStaticModel.eResearchType.HOLD_TAP_PLANTS:
                case ResearchStaticModel.eResearchType.MAX_TAP_VALUE_MULT_IT:
                case ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT:
                    return ((int) Math.Floor(bonus)).ToDotSeparated("N0");
                case ResearchStaticModel.eResearchType.VIDEO_POWER_UP_TIME_INCR:
                case ResearchStaticModel.eResearchType.MAX_VIDEO_POWER_UP:
                case ResearchStaticModel.eResearchType.SILO_DURATION_INCR:
                    // Seconds are floored to whole minutes: 300 gives "5" and 90 gives "1".
                    return ((int) Math.Floor(bonus / 60)).ToString();
                case ResearchStaticModel.eResearchType.MULTI_FARM_TAP:
                    return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Formats the total bonus at the current level, level × bonus_per_level, with a sign and
        /// unit per type. At level 0 the additive types show +0.
        /// </summary>
        public string GetBonus()
        {
            double bonus = level * staticModel.bonus_per_level;

            switch (type)
            {
                case ResearchStaticModel.eResearchType.FRUITS_MULT:
                case ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT:
                case ResearchStaticModel.eResearchType.MAX_PLANTS_MULT:
                case ResearchStaticModel.eResearchType.RESISTANCE_REGEN_MULT:
                case ResearchStaticModel.eResearchType.VEHICLE_CAPACITY_MULT:
                case ResearchStaticModel.eResearchType.PLANTS_PER_MIN_MULT:
                case ResearchStaticModel.eResearchType.BUILDING_COST_MULT:
                case ResearchStaticModel.eResearchType.VEHICLE_COST_MULT:
                case ResearchStaticModel.eResearchType.RESEARCH_COST_MULT:
                case ResearchStaticModel.eResearchType.PLANTS_PER_MIN_MULT_NOT_PLAYING:
                case ResearchStaticModel.eResearchType.INFINITY_SEED_BONUS_INCR:
                case ResearchStaticModel.eResearchType.INFINITY_SEED_EARNED_MULT:
                case ResearchStaticModel.eResearchType.CROW_REWARD_BONUS_MULT:
                    // Example: level 2 × 0.25 = 0.5 becomes 50, giving "+" plus the formatted 50
                    // plus "%".
                    return "+" + ((int) Math.Floor(bonus * 100)).ToDotSeparated("N0") + "%";
                case ResearchStaticModel.eResearchType.MAX_TAP_VALUE_INCR:
                    // The double is concatenated unrounded: level 3 × 0.5 gives "+x1.5 MAX".
                    return "+x" + bonus + " MAX";
                case ResearchStaticModel.eResearchType.PLANTS_INCR_PER_MIN:
                    return "+" + ((int) Math.Floor(bonus)).ToDotSeparated("N0") + "/min";
                case ResearchStaticModel.eResearchType.MAX_RESISTANCE:
                case ResearchStaticModel.eResearchType.MAX_VEHICLES:
                    return "+" + ((int) Math.Floor(bonus)).ToDotSeparated("N0");
                case ResearchStaticModel.eResearchType.HOLD_TAP_PLANTS:
                    return "+" + ((int) Math.Floor(bonus)).ToDotSeparated("N0") + "/sec";
                case ResearchStaticModel.eResearchType.MAX_TAP_VALUE_MULT_IT:
                case ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT:
                    // These types compound instead of adding: bonus_per_level 2 at level 3 gives
                    // 2³ = 8, so "x8"; level 0 gives "x1".
                    bonus = Math.Pow(staticModel.bonus_per_level, level);
                    return "x" + ((int) Math.Floor(bonus));
                case ResearchStaticModel.eResearchType.VIDEO_POWER_UP_TIME_INCR:
                case ResearchStaticModel.eResearchType.MAX_VIDEO_POWER_UP:
                case ResearchStaticModel.eResearchType.SILO_DURATION_INCR:
                    return "+" + ((int) Math.Floor(bonus)).ToShortReadableTime();
                case ResearchStaticModel.eResearchType.MULTI_FARM_TAP:
                    return string.Empty;
            }

            return string.Empty;
        }
    }
}
