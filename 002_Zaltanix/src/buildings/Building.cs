/*
 * Wraps a building's template and saved state, exposing them as read-only properties plus
 * per-level lookups into the template's arrays. Each lookup clamps the level into the array's
 * range, so levels past the end reuse the last entry and negative levels use the first. Every
 * array must hold at least one entry. A Zenject-created instance has no data until Init is called,
 * and every property dereferences Template or Data.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.buildings
{
  public class Building
  {
    /// <summary>
    /// Used by the container; Init must follow before any property is read.
    /// </summary>
    [Inject]
    public Building()
    {
    }

    public Building(BuildingStaticModel template, BuildingDynamicModel data)
    {
      this.Init(template, data);
    }

    public BuildingStaticModel Template {get; private set;}

    public BuildingDynamicModel Data {get; private set;}

    public string Id {get { return Data.id; }}
    public string TemplateId {get { return Template.id; }}
    public int Level { get { return Data.level; } }
    public int StoredResources {get {return Data.storedResources; }}
    public int LastProductionTime {get {return Data.lastProductionTime; }}
    public int StartBuildTime {get {return Data.startBuildTime; }}
    /// <summary>
    /// Flags are stored as ints, and any nonzero value counts as true.
    /// </summary>
    public bool IsBuilding {get {return Data.bIsBuilding != 0; }}
    public bool IsBoosted {get {return Data.bIsBoosted != 0; }}
    public int BoostStartTime {get {return Data.boostStartTime; }}

    public string Name { get { return Template.name; } }
    public int Width { get { return Template.width; } }
    public int Height { get { return Template.height; } }
    public string Category { get { return Template.category; } }
    public string WorkerRequired { get { return Template.worker_required; } }
    /// <summary>
    /// One build duration per level starting at 0, so 5 entries give a MaxLevel of 4.
    /// </summary>
    public int MaxLevel { get { return Template.build_duration.Length - 1; } }
    //API friendly: Boosting
    public int BoostDuration { get {return Template.boost_duration; } }
    public double BoostFactor { get { return Template.boost_factor; } }

    /// <summary>
    /// Virtual so subclasses can extend setup; the two-argument constructor also goes through it.
    /// </summary>
    public virtual void Init(BuildingStaticModel template, BuildingDynamicModel data)
    {
      this.Template = template;
      this.Data = data;
    }

    /// <summary>
    /// resourceIndex 0 or 1 picks which resource array to read; any other index returns "none". For
    /// level 7 with three entries the clamp yields index 2.
    /// </summary>
    public string GetBuildResource(int level, int resourceIndex)
    {
      string[] resources;
      if (resourceIndex == 0)
        resources = Template.build_resource_1;
      else if (resourceIndex == 1)
        resources = Template.build_resource_2;
      else
        return "none";
      
      var index = Mathf.Clamp(level, 0, resources.Length - 1);
      var res = resources[index];
      return res;
    }

    /// <summary>
    /// Same selection as GetBuildResource, but an unknown resourceIndex costs 0.
    /// </summary>
    public int GetBuildCost(int level, int resourceIndex)
    {
      int[] resources;
      if (resourceIndex == 0)
        resources = Template.build_cost_1;
      else if (resourceIndex == 1)
        resources = Template.build_cost_2;
      else
        return 0;
      
      var index = Mathf.Clamp(level, 0, resources.Length - 1);
      var res = resources[index];
      return res;
    }

    public int GetBuildDuration(int level)
    {
      var index = Mathf.Clamp(level, 0, Template.build_duration.Length - 1);
      var res = Template.build_duration[index];
      return res;
    }

    public int GetExperienceReward(int level)
    {
      var index = Mathf.Clamp(level, 0, Template.experience_reward.Length - 1);
      var res = Template.experience_reward[index];
      return res;
    }

    public int GetMainBuildingRequirement(int level)
    {
      var index = Mathf.Clamp(level, 0, Template.main_building_requeriment.Length - 1);
      var res = Template.main_building_requeriment[index];
      return res;
    }

    public int GetMaxPerMainBuildingLevel(int mainBuildingLevel)
    {
      var index = Mathf.Clamp(mainBuildingLevel, 0, Template.max_per_main_building_level.Length - 1);
      var res = Template.max_per_main_building_level[index];
      return res;
    }

    public string GetResourceProduced(int level)
    {
      var index = Mathf.Clamp(level, 0, Template.resource_produced.Length - 1);
      var res = Template.resource_produced[index];
      return res;
    }

    public int GetResourceProduction(int level)
    {
      var index = Mathf.Clamp(level, 0, Template.resource_production.Length - 1);
      var res = Template.resource_production[index];
      return res;
    }

    public int GetResourceStorage(int level)
    {
      var index = Mathf.Clamp(level, 0, Template.resource_storage.Length - 1);
      var res = Template.resource_storage[index];
      return res;
    }

    // API Friendly: Boosting
    public int GetBoostCost(int level)
    {
      var index = Mathf.Clamp(level, 0, Template.boost_cost.Length - 1);
      var res = Template.boost_cost[index];
      return res;
    }

  }
}
