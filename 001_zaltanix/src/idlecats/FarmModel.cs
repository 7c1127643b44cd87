/*
 * Holds one farm's state by pairing a FarmDynamicModel with the farm type's FarmStaticModel. It
 * also has many public multiplier and stat fields that it stores but never computes. Its getters
 * read per-level tables from the static data, clamping the level to the last entry. They read
 * per-slot crop and vehicle levels from the dynamic data. The id and plants properties write
 * straight through to the dynamic model, so changes land in that shared object.
 */
using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace zaltanix.idlecats
{
    /// <summary>
    /// Per-farm values that change during play; vehicleLevels and cropLevels hold one level per
    /// slot, indexed by slot.
    /// </summary>
    public class FarmDynamicModel
    {
        public int id;
        public int level;
        public string templateId;
        public double fruitsProduced;
        public double plants;
        public List<int> vehicleLevels = new List<int>();
        public List<int> cropLevels = new List<int>();
    }

    public class FarmModel : IModelType
    {
        public enum eWarningMode
        {
            NONE,
            ENABLED,
            DISABLED,
        }

        public FarmModel(FarmDynamicModel newDynamicModel, FarmStaticModel newStaticModel)
        {
            Init(newDynamicModel, newStaticModel);
        }

        public double maxPlants;
        public double vehicleCapacity;
        public float fruitValue;
        public int maxResistance;
        public float resistance;
        public float resistanceRegen;
        public float lastClickTimeLeft;

        public float tapValueMultiplier;
        public int researchLevelsCount;

        //fertilizer research
        public float fruitsMultiplier = 0;

        //alchemist research
        public float fruitValueMultiplier = 0f;

        //farmer research
        public float tapValueMultiplierIncrease = 0f;
        public float maxTapValueMultiplierIncrease = 0f;
        public float maxTapValueMult = 0f;

        //logistics research
        public float maxPlantsMultiplier = 0f;

        //security research
        public float resistanceRegenMultiplier = 0f;
        public float maxResistanceIncrease = 0;

        //maquinery research
        public double plantsIncreasePerMin = 0;
        public float vehicleCapacityMultiplier = 0f;
        public int maxVehiclesIncrease = 0;

        //cultivation research
        public float plantsIncreasePerMinMultiplier = 0f;
        public float plantsIncreasePerMinMultiplierNotPlaying = 0f;

        //cost multipliers from reasearch
        public float buildingCostMultiplier;
        public float vehicleCostMultiplier;
        public float researchCostMultiplier;

        public List<ResearchModel> researches = new List<ResearchModel>();

        public List<CharacterController> farmers = new List<CharacterController>();
        public List<CharacterController> managers = new List<CharacterController>();

        public List<int> cropPlantModes = new List<int>();

        public CharacterController mayor;
        public CharacterController mechanic;
        public CharacterController scientist;

        public int fruitLevelDiscovered;

        public FarmDynamicModel dynamicModel { get; private set; }
        public FarmStaticModel staticModel { get; private set; }

        public eWarningMode cropWarningMode;
        public eWarningMode vehicleWarningMode;

        public int id
        {
            get { return dynamicModel.id; }
            set { dynamicModel.id = value; }
        }

        /// <summary>
        /// Comes from the static model's id, not from dynamicModel.templateId.
        /// </summary>
        public string templateId
        {
            get { return staticModel.id; }
        }


        public double plants
        {
            get { return dynamicModel.plants; }
            set { dynamicModel.plants = value; }
        }

        /// <summary>
        /// Rebinds both models; the constructor calls it, and calling it again swaps the data
        /// behind every property and getter.
        /// </summary>
        public void Init(FarmDynamicModel newDynamicModel, FarmStaticModel newStaticModel)
        {
            dynamicModel = newDynamicModel;
            staticModel = newStaticModel;
        }

        /// <summary>
        /// The level is clamped to the table's last index, so levels past the end reuse the top
        /// value: with three fruit_values, level 5 reads index 2. GetVehicleMaxFruits and
        /// GetMaxPlants follow the same rule.
        /// </summary>
        public float GetFruitValueMultiplier(int farmLevel)
        {
            int fruitValueIndex = Mathf.Min(farmLevel, staticModel.fruit_values.Length - 1);
            float fruitValueMultiplier = staticModel.fruit_values[fruitValueIndex];
            return fruitValueMultiplier;
        }

        public double GetVehicleMaxFruits(int vehicleLevel)
        {
            int vehicleMaxFruitsIndex = Mathf.Min(vehicleLevel, staticModel.vehicle_max_fruits.Length - 1);
            double vehicleMaxFruits = staticModel.vehicle_max_fruits[vehicleMaxFruitsIndex];
            return vehicleMaxFruits;
        }

        public double GetMaxPlants(int cropLevel)
        {
            int maxPlantsIndex = Mathf.Min(cropLevel, staticModel.crop_max_plants.Length - 1);
            double maxPlants = staticModel.crop_max_plants[maxPlantsIndex];
            return maxPlants;
        }

        /// <summary>
        /// Returns -1 when the slot index is beyond the stored list.
        /// </summary>
        public int GetCropLevel(int index)
        {
            List<int> cropLevels = dynamicModel.cropLevels;
            if (index < cropLevels.Count)
            {
                return cropLevels[index];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Counts slots whose level equals the given level exactly.
        /// </summary>
        public int GetNumCropsAtLevel(int level)
        {
            int num = 0;

            List<int> cropLevels = dynamicModel.cropLevels;
            for (int i = 0; i < cropLevels.Count; i++)
            {
                int cropLevel = cropLevels[i];
                if (cropLevel == level)
                {
                    num++;
                }
            }

            return num;
        }

        public int GetVehicleLevel(int index)
        {
            List<int> vehicleLevels = dynamicModel.vehicleLevels;
            if (index < vehicleLevels.Count)
            {
                return vehicleLevels[index];
            }
            else
            {
                return -1;
            }
        }

        public int GetNumVehiclesAtLevel(int level)
        {
            int num = 0;

            List<int> vehicleLevels = dynamicModel.vehicleLevels;
            for (int i = 0; i < vehicleLevels.Count; i++)
            {
                int vehicleLevel = vehicleLevels[i];
                if (vehicleLevel == level)
                {
                    num++;
                }
            }

            return num;
        }

        public int GetMaxVehicles()
        {
            return staticModel.max_vehicles + maxVehiclesIncrease;
        }

        /// <summary>
        /// Only entries of zero or above are counted, so negative levels stored in vehicleLevels
        /// add nothing to the total.
        /// </summary>
        public int GetNumVehicles()
        {
            int num = 0;

            for (int i = 0; i < dynamicModel.vehicleLevels.Count; i++)
            {
                int vehicleLevel = dynamicModel.vehicleLevels[i];
                if (vehicleLevel >= 0)
                {
                    num++;
                }
            }

            return num;
        }

        /// <summary>
        /// Scans the thresholds from the highest down and returns one more than the first index
        /// whose threshold the current plants reach, so plants_per_farmer must rise. Example:
        /// thresholds 0, 100, 500 with 250 plants stop at index 1 and give 2 farmers. Below the
        /// first threshold it returns 0.
        /// </summary>
        public int GetNumFarmers()
        {
            for (int i = staticModel.plants_per_farmer.Length - 1; i >= 0; i--)
            {
                int plantsPerFarmer = staticModel.plants_per_farmer[i];
                if (plantsPerFarmer <= dynamicModel.plants)
                {
                    return i + 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// The integer maxResistance is promoted to float, so the result is a fraction such as 0.25
        /// rather than a truncated integer.
        /// </summary>
        public float GetResistancePercentage()
        {
            float percentage = resistance / maxResistance;

            return percentage;
        }

        /// <summary>
        /// Linear search by templateId that returns the first match, or null when none matches.
        /// </summary>
        public ResearchModel GetResearch(string templateId)
        {
            for (int i = 0; i < researches.Count; i++)
            {
                ResearchModel research = researches[i];
                if (research.templateId == templateId)
                {
                    return research;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the cultivation multiplier to the per-minute rate, then divides by 60: 120 per
        /// minute with multiplier 0.5 gives 180 per minute, or 3 per second.
        /// plantsIncreasePerMinMultiplierNotPlaying is not used here.
        /// </summary>
        public double GetPlantsIncreasePerSec()
        {
            double plantsIncreasePerSec = plantsIncreasePerMin * (1 + plantsIncreasePerMinMultiplier);
            plantsIncreasePerSec = plantsIncreasePerSec / 60;

            return plantsIncreasePerSec;
        }

        public float GetTotalFruitsMultiplier() 
        {
            return (1 + fruitsMultiplier) * staticModel.fruits_per_plant;
        }

        /// <summary>
        /// Counts whole plants only: 10.7 plants, fruitsMultiplier 0.2 and fruits_per_plant 3 give
        /// 10 × 1.2 × 3 = 36 fruits.
        /// </summary>
        public double GetFruitsProduced()
        {
            double plants = System.Math.Floor(this.plants);
            double fruitsProdued = plants * GetTotalFruitsMultiplier();

            return fruitsProdued;
        }
    }
}
