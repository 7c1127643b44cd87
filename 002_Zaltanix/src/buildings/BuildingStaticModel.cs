/*
 * Holds one building type's static definition as public fields: identity, size, category, cost and
 * production arrays, and boost settings. It has no logic, and the empty constructor leaves every
 * field at its default.
 */
namespace zaltanix.buildings
{
	public class BuildingStaticModel {
		public BuildingStaticModel() { }
		public string id;
		public string name;
		public int width;
		public int height;
		public string category;
		public string worker_required;
		public string[] build_resource_1;
		public int[] build_cost_1;
		public string[] build_resource_2;
		public int[] build_cost_2;
		public int[] build_duration;
		public int[] experience_reward;
		public int[] main_building_requeriment;
		public int[] max_per_main_building_level;
		public string[] resource_produced;
		public int[] resource_production;
		public int[] resource_storage;
		public int[] boost_cost;
		public int boost_duration;
		public double boost_factor;
		public bool produce_when_full;
	}
}
