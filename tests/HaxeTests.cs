using zaltanix;
using zaltanix.buildings;
using Xunit;
using Array = haxe.root.Array;

namespace Tests
{
    public class HaxeTests
    {
        static BuildingStaticModel Template(string id, int[] cost, int[] duration, string produced, int[] production, int[] storage) => new BuildingStaticModel
        {
            id = id, name = id, worker_required = "none",
            build_resource_1 = new[] { "gold", "gold" }, build_cost_1 = cost,
            build_resource_2 = new[] { "none", "none" }, build_cost_2 = new[] { 0, 0 },
            build_duration = duration, experience_reward = new[] { 5, 8 },
            max_per_main_building_level = new[] { 3 },
            resource_produced = new[] { produced, produced }, resource_production = production,
            resource_storage = storage, boost_cost = new[] { 1, 1 }, boost_factor = 2, produce_when_full = true
        };

        [Fact]
        public void BuildingsControllerRefusesACreateWithoutResources()
        {
            var controller = new BuildingsController();
            controller.SetTemplates(new Array(new object[] {
                Template("main", new[] { 0, 0 }, new[] { 0, 0 }, "none", new[] { 0, 0 }, new[] { 0, 0 }),
                Template("farm", new[] { 10, 30 }, new[] { 60, 120 }, "wheat", new[] { 3600, 7200 }, new[] { 1000, 5000 }) }));
            controller.resources.Set("gold", 5);
            Assert.True(controller.Create("MAIN_BUILDING", "main", null));

            Assert.False(controller.Create("farm1", "farm", null));
            Assert.False(controller.lastOperation.success);
            Assert.Equal(ErrorCodes.BuildingsNoResources, controller.lastOperation.errorCode);
            Assert.Null(controller.GetData("farm1"));
            Assert.Equal(5, controller.resources.Get("gold"));
        }
    }
}
