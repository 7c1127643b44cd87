using System;
using haxe.format;
using zaltanix.resources;
using Array = global::haxe.root.Array;

namespace zaltanix.buildings.test
{
	// The other half of UnitTests: fields, setup and the tests its reflection code names, each over BuildingsController.
	public partial class UnitTests
	{
		public ResourcesWarehouse resources;
		public BuildingsController controller;

		static BuildingStaticModel Template(string id, Action<BuildingStaticModel> edit = null)
		{
			var t = new BuildingStaticModel {
				id = id, name = id, worker_required = "none",
				build_resource_1 = new[] { "gold", "gold", "gold" }, build_cost_1 = new[] { 10, 20, 40 },
				build_resource_2 = new[] { "none", "none", "none" }, build_cost_2 = new[] { 0, 0, 0 },
				build_duration = new[] { 60, 120, 240 }, experience_reward = new[] { 5, 10, 20 },
				max_per_main_building_level = new[] { 5 },
				resource_produced = new[] { "none", "none", "none" }, resource_production = new[] { 0, 0, 0 }, resource_storage = new[] { 0, 0, 0 },
				boost_cost = new[] { 1, 1, 1 }, boost_duration = 600, boost_factor = 2, produce_when_full = true };
			edit?.Invoke(t);
			return t;
		}

		public override void setup()
		{
			controller = new BuildingsController();
			resources = controller.resources;
			resources.InitWithArray((Array) new JsonParser("[{\"id\":\"gold\",\"premium_conversion\":10},{\"id\":\"wood\",\"premium_conversion\":5}," +
				"{\"id\":\"time\",\"premium_conversion\":60},{\"id\":\"gems\",\"premium\":true},{\"id\":\"wheat\"},{\"id\":\"flour\"},{\"id\":\"worker\"}]").parseRec());
			controller.SetTemplates(new Array(new object[] {
				Template("main", t => { t.build_cost_1 = new[] { 0, 0, 0 }; t.build_duration = new[] { 0, 60, 60 }; t.max_per_main_building_level = new[] { 1 }; }),
				Template("farm", t => { t.resource_produced = new[] { "wheat", "wheat", "wheat" }; t.resource_production = new[] { 3600, 7200, 10800 };
					t.resource_storage = new[] { 2000, 5000, 9000 }; t.max_per_main_building_level = new[] { 2, 3 }; }),
				Template("orchard", t => { t.resource_produced = new[] { "wheat", "wheat", "wheat" }; t.resource_production = new[] { 1800, 1800, 1800 }; t.resource_storage = new[] { 9000, 9000, 9000 }; }),
				Template("mill", t => { t.resource_produced = new[] { "flour", "flour", "flour" }; t.resource_production = new[] { 3600, 3600, 3600 };
					t.resource_storage = new[] { 1000, 1000, 1000 }; t.produce_when_full = false; }),
				Template("silo", t => { t.resource_produced = new[] { "wheat", "wheat", "wheat" }; t.resource_storage = new[] { 500, 800, 1200 }; }),
				Template("house", t => { t.resource_produced = new[] { "worker", "worker", "worker" }; t.resource_storage = new[] { 2, 3, 4 }; }),
				Template("forge", t => t.worker_required = "worker"),
				Template("shrine", t => t.build_resource_1 = new[] { "gems", "gems", "gems" }),
				Template("tower", t => t.main_building_requeriment = new[] { 0, 1, 1 }),
				Template("quick", t => t.build_duration = new[] { 0, 0, 0 }),
				Template("mixed", t => { t.build_duration = new[] { 0, 60, 120 }; t.build_resource_2 = new[] { "wood", "wood", "wood" }; t.build_cost_2 = new[] { 0, 5, 10 }; }) }));
			resources.Set("gold", 1000);
			resources.Set("wood", 100);
			resources.Set("gems", 100);
			controller.UpdateTime(1000);
			controller.Create("MAIN_BUILDING", "main", null);
		}

		int Error => controller.lastOperation.errorCode;
		BuildingDynamicModel Data(string id) => controller.GetData(id);
		void Built(string id, string templateId) => assertTrue(controller.CreateInstantly(id, templateId, false));
		void At(int seconds) => controller.UpdateTime(1000 + seconds);

		public virtual void testCreateBuildingInvalidId()
		{
			assertFalse(controller.Create("123", "farm", null));
			assertEquals(ErrorCodes.BuildingsInvalidId, Error);
			assertEquals(null, Data("123"));
		}

		public virtual void testCreateBuildingUsedId()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertFalse(controller.Create("farm1", "farm", null));
			assertEquals(ErrorCodes.BuildingUsedId, Error);
			assertEquals(1, controller.QuantityOf("farm"));
		}

		public virtual void testCreateBuildingWithNoTime()
		{
			assertTrue(controller.Create("q1", "quick", null));
			assertEquals(0, controller.CalculateBuildRemainingTime("q1", 0));
			assertFalse(controller.FinishBuild("q1"));
			assertEquals(ErrorCodes.BuildingStateInvalid, Error);
		}

		public virtual void testCreateBuildingWithTime()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertEquals(60, controller.CalculateBuildRemainingTime("farm1", 0));
			At(40);
			assertEquals(20, controller.CalculateBuildRemainingTime("farm1", 0));
			assertFalse(controller.FinishBuild("farm1"));
			At(60);
			assertTrue(controller.FinishBuild("farm1"));
		}

		public virtual void testBuildingUpgradeLevel()
		{
			Built("t1", "tower");
			assertFalse(controller.Build("t1", 1, null));
			assertEquals(ErrorCodes.BuildingsInvalidMainBuildingLevel, Error);
			assertTrue(controller.BuildInstantly("MAIN_BUILDING", 1, false));
			assertEquals(1, Data("MAIN_BUILDING").level);
			assertTrue(controller.Build("t1", 1, null));
		}

		public virtual void testCreateVarious()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertTrue(controller.Create("farm2", "farm", null));
			assertFalse(controller.Create("farm3", "farm", null));
			assertEquals(ErrorCodes.BuildingsMaxQuantityReached, Error);
			assertTrue(controller.BuildInstantly("MAIN_BUILDING", 1, false));
			assertTrue(controller.Create("farm3", "farm", null));
			assertEquals(3, controller.QuantityOf("farm"));
		}

		public virtual void testUpgradeBuilding()
		{
			Built("farm1", "farm");
			assertTrue(controller.Build("farm1", 1, null));
			assertEquals(980, resources.Get("gold"));
			assertEquals(20, controller.lastOperation.amounts[0]);
			assertEquals(1, Data("farm1").bIsBuilding);
			assertEquals(0, Data("farm1").level);
			At(120);
			assertTrue(controller.FinishBuild("farm1"));
			assertEquals(1, Data("farm1").level);
		}

		public virtual void testUpgradeBuildingStillBuilding()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertFalse(controller.Build("farm1", 0, null));
			assertEquals(ErrorCodes.BuildingStateInvalid, Error);
			assertEquals(990, resources.Get("gold"));
		}

		public virtual void testCreation()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertEquals(-1, Data("farm1").level);
			assertEquals(1, Data("farm1").bIsBuilding);
			assertEquals(1, controller.QuantityOf("farm"));
			assertEquals(990, resources.Get("gold"));
			assertEquals("gold", controller.lastOperation.resources[0]);
			assertEquals(10, controller.lastOperation.amounts[0]);
		}

		public virtual void testCheckFinished()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			At(61);
			assertTrue(controller.CheckBuildCompletion("farm1"));
		}

		public virtual void testCheckUnfinished()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			At(30);
			assertFalse(controller.CheckBuildCompletion("farm1"));
			assertTrue(controller.lastOperation.success);
		}

		public virtual void testUpgrade()
		{
			Built("farm1", "farm");
			for (int level = 1; level <= 2; level++)
			{
				assertTrue(controller.Build("farm1", level, null));
				At(1000 * level);
				assertTrue(controller.FinishBuild("farm1"));
				assertEquals(level, Data("farm1").level);
			}
			assertEquals(940, resources.Get("gold"));
		}

		public virtual void testBoostedProduction()
		{
			assertEquals(1200.0, BuildingsController.CalculateBoostedProduction(3600, 0, 600, 1200, 2, 3600));
			assertEquals(0.0, BuildingsController.CalculateBoostedProduction(3600, 1800, 600, 1200, 2, 3600));
			Built("farm1", "farm");
			assertTrue(controller.BoostProduction("farm1"));
			assertEquals(99, resources.Get("gems"));
			At(600);
			assertEquals(1200, controller.ProduceResources("farm1"));
		}

		public virtual void testRegularProduction()
		{
			assertEquals(900.0, BuildingsController.CalculateRegularProduction(3600, 1000, 1900));
		}

		public virtual void testTotalProduction()
		{
			assertEquals(4800.0, BuildingsController.CalculateProduction(3600, 0, 600, 1200, 2, 3600));
		}

		public virtual void testProduction()
		{
			Built("farm1", "farm");
			At(600);
			assertEquals(600, controller.ProduceResources("farm1"));
			assertEquals(600, Data("farm1").storedResources);
			assertEquals(600, controller.CollectResources("farm1"));
			assertEquals(600, resources.Get("wheat"));
			At(3000);
			assertEquals(2000, controller.ProduceResources("farm1"));
		}

		public virtual void testCombinedProduction()
		{
			Built("mill1", "mill");
			At(600);
			assertEquals(600, controller.ProduceCombinedResources("mill1"));
			assertEquals(600, controller.lastOperation.amounts[0]);
			assertEquals(600, Data("mill1").storedResources);
		}

		public virtual void testCombinedProductionFail()
		{
			Built("farm1", "farm");
			Built("mill1", "mill");
			At(600);
			assertEquals(0, controller.ProduceCombinedResources("farm1"));
			assertEquals(ErrorCodes.BuildingsInvalidOperation, Error);
			assertEquals(0, controller.ProduceResources("mill1"));
			assertEquals(ErrorCodes.BuildingsInvalidOperation, Error);
		}

		public virtual void testCombinedProductionWhenFull()
		{
			Built("mill1", "mill");
			resources.Set("flour", 900);
			At(600);
			assertEquals(100, controller.ProduceCombinedResources("mill1"));
			At(1200);
			assertEquals(0, controller.ProduceCombinedResources("mill1"));
		}

		public virtual void testProductionPrecision()
		{
			Built("o1", "orchard");
			int total = 0;
			for (int t = 7; t <= 595; t += 7)
			{
				At(t);
				total += controller.ProduceResources("o1");
			}
			assertEquals(297, total);
		}

		public virtual void testInstantBuilding()
		{
			Built("farm1", "farm");
			assertTrue(controller.BuildInstantly("farm1", 1, null));
			assertEquals(1, Data("farm1").level);
			assertEquals(0, Data("farm1").bIsBuilding);
			assertEquals(10, controller.lastOperation.xp);
		}

		public virtual void testCancelBuilding()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertTrue(controller.CancelBuild("farm1"));
			assertEquals(1000, resources.Get("gold"));
			assertEquals(null, Data("farm1"));
			assertEquals(0, controller.QuantityOf("farm"));
		}

		public virtual void testInstantlyCreationOnlyPremium()
		{
			assertTrue(controller.CreateInstantly("s1", "shrine", null));
			assertEquals(89, resources.Get("gems"));
			assertEquals(0, Data("s1").level);
		}

		public virtual void testInstantlyCreationWithRegularResources()
		{
			assertEquals(2, controller.CalculateCreatePremiumCost("farm"));
			assertTrue(controller.CreateInstantly("farm1", "farm", null));
			assertEquals(98, resources.Get("gems"));
			assertEquals(1000, resources.Get("gold"));
			assertEquals(2, controller.lastOperation.amounts[0]);
			assertEquals(0, Data("farm1").level);
		}

		public virtual void testInstantlyCreationWithNoResources()
		{
			resources.Set("gems", 0);
			assertFalse(controller.CreateInstantly("farm1", "farm", null));
			assertEquals(ErrorCodes.BuildingsNoResources, Error);
			assertEquals(null, Data("farm1"));
			assertEquals(0, controller.QuantityOf("farm"));
		}

		public virtual void testInstantlyUpgradeWithOnlyPremium()
		{
			Built("s1", "shrine");
			assertTrue(controller.BuildInstantly("s1", 1, null));
			assertEquals(78, resources.Get("gems"));
		}

		public virtual void testInstantlyUpgradeWithRegularResources()
		{
			Built("farm1", "farm");
			assertEquals(4, controller.CalculateBuildPremiumCost("farm1", 1));
			assertTrue(controller.BuildInstantly("farm1", 1, null));
			assertEquals(96, resources.Get("gems"));
			assertEquals(1000, resources.Get("gold"));
			assertEquals("gems", controller.lastOperation.resources[0]);
		}

		public virtual void testInstantlyUpgradeWithNoResources()
		{
			Built("farm1", "farm");
			resources.Set("gems", 3);
			assertFalse(controller.BuildInstantly("farm1", 1, null));
			assertEquals(ErrorCodes.BuildingsNoResources, Error);
			assertEquals(0, Data("farm1").level);
		}

		public virtual void testMixedUpgradeWithNoResources()
		{
			assertTrue(controller.Create("m1", "mixed", null));
			resources.Set("wood", 0);
			assertFalse(controller.Build("m1", 1, null));
			assertEquals(ErrorCodes.BuildingsNoResources, Error);
			assertEquals(990, resources.Get("gold"));
			resources.Set("wood", 5);
			assertTrue(controller.Build("m1", 1, null));
			assertEquals(970, resources.Get("gold"));
			assertEquals(0, resources.Get("wood"));
		}

		public virtual void testCancelUpgrade()
		{
			Built("farm1", "farm");
			assertTrue(controller.Build("farm1", 1, null));
			assertEquals(980, resources.Get("gold"));
			assertTrue(controller.CancelBuild("farm1"));
			assertEquals(1000, resources.Get("gold"));
			assertEquals(0, Data("farm1").level);
			assertEquals(0, Data("farm1").bIsBuilding);
		}

		public virtual void testXpReward()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			At(60);
			assertTrue(controller.FinishBuild("farm1"));
			assertEquals(5, controller.lastOperation.xp);
			assertTrue(controller.Build("farm1", 1, null));
			At(180);
			assertTrue(controller.FinishBuild("farm1"));
			assertEquals(10, controller.lastOperation.xp);
		}

		public virtual void testWorkerRequiredForCreate()
		{
			Built("h1", "house");
			resources.Set("worker", 1);
			assertTrue(controller.Create("f1", "forge", null));
			assertEquals(0, resources.Get("worker"));
			assertEquals(1, controller.CalculateWorkersInUse("worker"));
			At(60);
			assertTrue(controller.FinishBuild("f1"));
			assertEquals(1, resources.Get("worker"));
		}

		public virtual void testWorkerRequiredForCreateFail()
		{
			assertFalse(controller.Create("f1", "forge", null));
			assertEquals(ErrorCodes.BuildingsWorkerNotAvailable, Error);
			assertEquals(null, Data("f1"));
			assertEquals(1000, resources.Get("gold"));
		}

		public virtual void testWorkerRequiredForCreateInstant()
		{
			Built("h1", "house");
			resources.Set("worker", 1);
			assertTrue(controller.CreateInstantly("f1", "forge", null));
			assertEquals(0, Data("f1").level);
			assertEquals(1, resources.Get("worker"));
		}

		public virtual void testWorkerNotRequiredForCreateInstant()
		{
			assertTrue(controller.CreateInstantly("farm1", "farm", null));
			assertEquals(0, resources.Get("worker"));
			assertEquals(0, Data("farm1").level);
		}

		public virtual void testWorkerRequiredForBuild()
		{
			Built("h1", "house");
			resources.Set("worker", 1);
			Built("f1", "forge");
			resources.Set("worker", 0);
			assertFalse(controller.Build("f1", 1, null));
			assertEquals(ErrorCodes.BuildingsWorkerNotAvailable, Error);
			resources.Set("worker", 1);
			assertTrue(controller.Build("f1", 1, null));
			assertEquals(0, resources.Get("worker"));
		}

		public virtual void testWorkerRequiredForBuildInstant()
		{
			Built("h1", "house");
			resources.Set("worker", 1);
			Built("f1", "forge");
			assertTrue(controller.BuildInstantly("f1", 1, null));
			assertEquals(1, Data("f1").level);
			assertEquals(1, resources.Get("worker"));
			assertEquals(0, controller.CalculateWorkersInUse("worker"));
		}

		public virtual void testWorkerRequiredForFinishInstant()
		{
			Built("h1", "house");
			resources.Set("worker", 1);
			assertTrue(controller.Create("f1", "forge", null));
			assertEquals(0, resources.Get("worker"));
			assertTrue(controller.FinishBuildInstantly("f1", null));
			assertEquals(0, Data("f1").level);
			assertEquals(1, resources.Get("worker"));
		}

		public virtual void testFreeCreate()
		{
			resources.Set("gold", 0);
			assertTrue(controller.Create("farm1", "farm", false));
			assertEquals(1, Data("farm1").bIsBuilding);
			assertEquals(0, resources.Get("gold"));
		}

		public virtual void testFreeCreateInstantly()
		{
			resources.Set("gems", 0);
			assertTrue(controller.CreateInstantly("farm1", "farm", false));
			assertEquals(0, Data("farm1").level);
			assertEquals(0, resources.Get("gems"));
		}

		public virtual void testFreeBuild()
		{
			Built("farm1", "farm");
			resources.Set("gold", 0);
			assertTrue(controller.Build("farm1", 1, false));
			assertEquals(1, Data("farm1").bIsBuilding);
			assertEquals(0, resources.Get("gold"));
		}

		public virtual void testFreeBuildInstantly()
		{
			Built("farm1", "farm");
			resources.Set("gems", 0);
			assertTrue(controller.BuildInstantly("farm1", 1, false));
			assertEquals(1, Data("farm1").level);
			assertEquals(0, controller.lastOperation.amounts[0]);
		}

		public virtual void testCreateInstantlyWhileCreating()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertFalse(controller.CreateInstantly("farm1", "farm", null));
			assertEquals(ErrorCodes.BuildingUsedId, Error);
			assertEquals(1, Data("farm1").bIsBuilding);
			assertEquals(100, resources.Get("gems"));
		}

		public virtual void testBuildInstantlyWhileBuilding()
		{
			Built("farm1", "farm");
			assertTrue(controller.Build("farm1", 1, null));
			assertFalse(controller.BuildInstantly("farm1", 1, null));
			assertEquals(ErrorCodes.BuildingStateInvalid, Error);
			assertEquals(100, resources.Get("gems"));
		}

		public virtual void testFreeFinishInstantly()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			resources.Set("gems", 0);
			assertTrue(controller.FinishBuildInstantly("farm1", false));
			assertEquals(0, Data("farm1").level);
			assertEquals(0, resources.Get("gems"));
		}

		public virtual void testCreationWithNoTime()
		{
			assertTrue(controller.Create("q1", "quick", null));
			assertEquals(0, Data("q1").level);
			assertEquals(0, Data("q1").bIsBuilding);
			assertEquals(990, resources.Get("gold"));
		}

		public virtual void testBuildWithNoTime()
		{
			Built("q1", "quick");
			assertTrue(controller.Build("q1", 1, null));
			assertEquals(1, Data("q1").level);
			assertEquals(980, resources.Get("gold"));
		}

		public virtual void testBuildWithMixedTime()
		{
			assertTrue(controller.Create("m1", "mixed", null));
			assertEquals(0, Data("m1").level);
			assertTrue(controller.Build("m1", 1, null));
			At(30);
			assertFalse(controller.FinishBuild("m1"));
			At(60);
			assertTrue(controller.FinishBuild("m1"));
			assertEquals(1, Data("m1").level);
		}

		public virtual void testSimpleBuild()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			At(60);
			assertTrue(controller.FinishBuild("farm1"));
			assertEquals(0, Data("farm1").level);
			assertEquals(1060, Data("farm1").lastProductionTime);
		}

		public virtual void testProduceWhileCreating()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			At(600);
			assertEquals(0, controller.ProduceResources("farm1"));
			assertEquals(ErrorCodes.BuildingStateInvalid, Error);
			assertEquals(0, Data("farm1").storedResources);
		}

		public virtual void testProductionWithCorruptedBuilding()
		{
			controller.SetData(new Array(new object[] { new BuildingDynamicModel { id = "ghost", templateId = "gone", level = 0 } }));
			At(600);
			assertEquals(0, controller.ProduceResources("ghost"));
			assertEquals(ErrorCodes.BuildingsInvalidTemplateId, Error);
			assertEquals(0, controller.CollectResources("ghost"));
		}

		public virtual void testCapacity()
		{
			Built("h1", "house");
			Built("s1", "silo");
			Built("s2", "silo");
			Built("farm1", "farm");
			assertEquals(2, controller.CalculateWorkerCapacity("worker"));
			assertEquals(1000, controller.CalculateMaxCapacity("wheat"));
		}

		public virtual void testMaxUpgradeWithBuild()
		{
			Built("farm1", "farm");
			assertTrue(controller.BuildInstantly("farm1", 1, false));
			assertTrue(controller.BuildInstantly("farm1", 2, false));
			assertFalse(controller.BuildInstantly("farm1", 3, false));
			assertEquals(ErrorCodes.BuildingsMaxLevelReached, Error);
			assertEquals(2, Data("farm1").level);
		}

		public virtual void testMaxUpgradeWithFinish()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			assertTrue(controller.FinishBuildInstantly("farm1", false));
			for (int level = 1; level <= 2; level++)
			{
				assertTrue(controller.Build("farm1", level, null));
				assertTrue(controller.FinishBuildInstantly("farm1", false));
			}
			assertFalse(controller.Build("farm1", 3, null));
			assertEquals(ErrorCodes.BuildingsMaxLevelReached, Error);
		}

		public virtual void testClear()
		{
			assertTrue(controller.Create("farm1", "farm", null));
			controller.Clear();
			assertEquals(null, Data("farm1"));
			assertEquals(null, controller.GetTemplate("farm"));
			assertEquals("[]", controller.TemplatesList());
			assertEquals(0, controller.QuantityOf("farm"));
		}

		public virtual void testRemoveResources()
		{
			Built("farm1", "farm");
			At(600);
			controller.ProduceResources("farm1");
			assertEquals(200, controller.RemoveResources("farm1", 200));
			assertEquals(-200, controller.lastOperation.amounts[0]);
			assertEquals(400, Data("farm1").storedResources);
			assertEquals(400, controller.RemoveResources("farm1", 1000));
			assertEquals(0, Data("farm1").storedResources);
		}
	}
}
