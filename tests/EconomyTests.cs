using System;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using zaltanix.idlecats;
using zaltanix.ui;

namespace Tests
{
    // Idle Cats economy jobs, each booted through the host's builders from a local save of an earlier
    // session (tutorials done) and played with the host's typed commands.
    public class EconomyTests : IDisposable
    {
        readonly string data = Games.Folder("economy");
        readonly Commands input = new Commands();
        GameController game;
        FarmModel farm => game.farmSystem.GetModel(0);
        GameStaticModel statics => Zenject.ProjectContext.Instance.Container.Resolve<GameStaticModel>();

        // The starter save with every tutorial done; `edit` sets the rest.
        void Start(Action<SaveModel> edit)
        {
            var save = SaveModel.CreateStarterSave();
            foreach (var id in new[] { "Main", "Discover", "Evolve", "Prestige", "EndPrestige" }) save.tutorialProgress["tutorial_" + id] = zaltanix.tutorial.TutorialController.COMPLETED_PROGRESS_LEVEL;
            edit(save);
            foreach (var e in new[] { "On_TouchDown", "On_TouchUp", "On_SimpleTap" }) // a new process: no touch handlers of an earlier test's game
                typeof(HedgehogTeam.EasyTouch.EasyTouch).GetField(e, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Games.WriteSave(data, save);
            Games.IdleCats(data);
            game = UnityEngine.Object.FindObjectOfType<GameController>();
        }

        // Closes the popups shown on entering (daily reward, sale, review), as the player does.
        void ClosePopups()
        {
            for (int i = 0; i < 5; i++)
            {
                var popup = UnityEngine.Object.FindObjectsOfType<PopupMenu>().FirstOrDefault(p => p.isVisible);
                if (popup == null) return;
                Run("call " + popup.name + " OnCloseButtonClick", "wait 1");
            }
        }

        void Run(params string[] lines) { foreach (var line in lines) input.Run(line); }

        static bool Visible(string menu) => UnityEngine.Object.FindObjectsOfType<BasicMenu>().Any(m => m.name == menu && m.isVisible);

        static GameObject Find(string path) => Commands.Find(path);

        static int Characters(zaltanix.idlecats.CharacterController.eType type) =>
            UnityEngine.Object.FindObjectsOfType<zaltanix.idlecats.CharacterController>().Count(c => c.type == type);

        public void Dispose()
        {
            if (game != null) game.Disable(); // the game's end (TaskEndGame): its touch handlers leave EasyTouch's events
            game = null;
            Games.Stop();
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }

        [Fact]
        public void TappingACropPlantsAndTheShippedFruitsEarnMoney()
        {
            Start(s => s.farms[0].plants = 0);
            ClosePopups();
            Run("tap MapController/Farm0/Crop3"); // a crop not built yet: nothing planted
            Assert.Equal(0, farm.plants);
            Run("tap MapController/Farm0/Crop0", "tap MapController/Farm0/Crop0", "tap MapController/Farm0/Crop0");
            Assert.Equal(3, farm.plants);
            double money = game.model.currentMoney;
            Run("wait 10");
            Assert.True(game.model.currentMoney > money + 3 * 5 / 60.0 * 10); // 3 fruits a minute at 5 each for 10 s, more with the tap bonus
        }

        [Fact] // the researches HOLD_TAP (hold to plant) and MULTI_FARM (a tap plants on every farm)
        public void HoldToPlantAndMultiFarmTapOnceTheirResearchIsBought()
        {
            Start(s => { s.farms[0].plants = 0; s.farms[0].researchLevels = new System.Collections.Generic.Dictionary<string, int> { ["HOLD_TAP"] = 1 }; });
            ClosePopups();
            Run("hold MapController/Farm0/Crop0 2");
            Assert.InRange(farm.plants, 3, 4); // 2 plants a second once the touch is held half a second
            Dispose();
            Start(s =>
            {
                s.farms[0].researchLevels = new System.Collections.Generic.Dictionary<string, int> { ["MULTI_FARM"] = 1 };
                s.farms = s.farms.Append(new SaveFarmModel { cropLevels = new[] { 0 }, vehicleLevels = new[] { 0 } }).ToArray();
            });
            ClosePopups();
            Run("tap MapController/Farm0/Crop0");
            Assert.Equal(1, game.farmSystem.GetModel(1).plants);
            Assert.Equal(SaveModel.CreateStarterSave().farms[0].plants + 1, farm.plants);
        }

        [Fact]
        public void BuildingACropFieldPaysItsPriceRaisesMaxPlantsAndBringsFarmers()
        {
            Start(s => { s.money = 100; s.farms[0].plants = 1; });
            ClosePopups();
            Run("tap MapController/Farm0/CropHut");
            Assert.True(Visible("CropPopup"));
            int farmers = Characters(zaltanix.idlecats.CharacterController.eType.FARMER);
            double money = game.model.currentMoney;
            Run("call CropPopup/cropWidget1 OnButtonClick");
            double price = statics.farms["TOMATO"].crop_prices[0][1]; // a second field at level 0
            Assert.Equal(money - price, game.model.currentMoney, 1);
            Assert.Equal(new[] { 0, 0 }, farm.dynamicModel.cropLevels.ToArray());
            Assert.Equal(2 * statics.farms["TOMATO"].crop_max_plants[0], farm.maxPlants);
            Assert.True(Characters(zaltanix.idlecats.CharacterController.eType.FARMER) > farmers);
            money = game.model.currentMoney; // too little for the third field: nothing paid, its button shows it
            Run("call CropPopup/cropWidget2 OnButtonClick");
            Assert.Equal(money, game.model.currentMoney, 1);
            Assert.Equal(2, farm.dynamicModel.cropLevels.Count);
            Assert.True(Find("CropPopup/cropWidget2/disabledUpgradeButton").activeSelf);
            Assert.False(Find("CropPopup/cropWidget2/upgradeButton").activeSelf);
        }

        [Fact]
        public void BuyingAndUpgradingVehiclesPaysTheirPriceAndRaisesCapacity()
        {
            Start(s => { s.money = 100; s.farms[0].plants = 0; });
            ClosePopups();
            Run("tap MapController/Farm0/ShippingDepot");
            Assert.True(Visible("ShippingDepotPopup"));
            var tomato = statics.farms["TOMATO"];
            Run("call \"ShippingDepotPopup/vehiclesScroller/enhancedScroller/Cell 1\" OnButtonClick"); // a second vehicle: 53
            Run("call \"ShippingDepotPopup/vehiclesScroller/enhancedScroller/Cell 0\" OnButtonClick"); // the first one to level 2: 40
            Assert.Equal(100 - tomato.vehicle_prices[0][1] - tomato.vehicle_prices[1][0], game.model.currentMoney, 6);
            Assert.Equal(new[] { 1, 0 }, farm.dynamicModel.vehicleLevels.ToArray());
            Assert.Equal(tomato.vehicle_max_fruits[1] + tomato.vehicle_max_fruits[0], farm.vehicleCapacity);
            Run("call \"ShippingDepotPopup/vehiclesScroller/enhancedScroller/Cell 2\" OnButtonClick"); // 210: too little money
            Assert.Equal(2, farm.GetNumVehicles());
            Assert.True(Find("ShippingDepotPopup/vehiclesScroller/enhancedScroller/Cell 2/disabledUpgradeButton").activeSelf);
        }

        [Fact] // the capacity rule: the vehicles' capacities summed, raised by the LOGISTICS research's bonus per level; no more ships
        public void VehicleCapacityIsTheSumOfTheVehiclesRaisedByLogisticsAndCapsTheEarnings()
        {
            Start(s =>
            {
                s.farms[0].cropLevels = new[] { 1, 1 };
                s.farms[0].plants = 90;
                s.farms[0].vehicleLevels = new[] { 1, 0 };
                s.farms[0].researchLevels = new System.Collections.Generic.Dictionary<string, int> { ["LOGISTICS"] = 2 };
            });
            var tomato = statics.farms["TOMATO"];
            double capacity = (tomato.vehicle_max_fruits[1] + tomato.vehicle_max_fruits[0]) * (1 + 2 * 0.1);
            Assert.Equal(capacity, farm.vehicleCapacity, 3);
            Run("wait 0.1");
            Assert.Equal(capacity * tomato.fruit_values[0] / 60, game.model.baseMoneyEarnings, 3); // 63.6 of the 90 fruits a minute ship
        }

        [Fact]
        public void ResearchInSingleAndMaxModeUnlocksTiersAndHiresManagers()
        {
            Start(s => { s.money = 30000; s.farms[0].plants = 0; });
            ClosePopups();
            Run("tap MapController/Farm0/Laboratory");
            Assert.True(Visible("ResearchPopup"));
            const string cells = "ResearchPopup/researchesScroller/enhancedScroller/Cell ";
            var alchemist = farm.GetResearch("ALCHEMIST");
            Assert.True(Find(cells + "6/disabledUpgradeButton").activeSelf); // tier 2 locked
            Run("call \"" + cells + "1\" OnButtonClick");
            Assert.Equal(1, alchemist.level);
            Assert.Equal(30000 - alchemist.staticModel.prices[0][0], game.model.currentMoney, 6);
            Run("call \"" + cells + "2\" OnButtonClick"); // managers: one per built crop field
            Assert.Equal(1, farm.GetResearch(FarmSystem.MANAGER_RESEARCH_ID).level);
            Assert.Equal(1, Characters(zaltanix.idlecats.CharacterController.eType.MANAGER));
            double before = game.model.currentMoney;
            Run("tap ResearchPopup/researchModeTabButton1", "call \"" + cells + "1\" OnButtonClick"); // max mode: every level the money buys
            Assert.Equal(alchemist.staticModel.max_level, alchemist.level);
            Assert.Equal(before - alchemist.staticModel.prices[0].Skip(1).Sum(), game.model.currentMoney, 0);
            double money = game.model.currentMoney;
            Run("call \"" + cells + "1\" OnButtonClick"); // at its last level: nothing paid
            Assert.Equal(money, game.model.currentMoney, 6);
            Run("wait 0.1");
            Assert.True(farm.researchLevelsCount >= 8);
            Assert.False(Find(cells + "6/disabledUpgradeButton").activeSelf); // tier 2 open
        }

        [Fact]
        public void EvolvingAFarmResetsItToTheNextFruitShowsTheLoadingAndSaves()
        {
            Start(s => { s.money = 3000; s.farms[0].cropLevels = new[] { 2, 2 }; s.farms[0].plants = 240; s.farms[0].vehicleLevels = new[] { 7 }; });
            var tomato = statics.farms["TOMATO"];
            ClosePopups();
            Run("tap MainMenu/plantBarWidget0/button");
            Assert.True(Visible("EvolutionPopup"));
            Run("call EvolutionPopup OnEvolveButtonClick"); // discovers the next fruit
            Assert.Equal(1, farm.fruitLevelDiscovered);
            Run("call EvolutionPopup OnEvolveButtonClick"); // about 1000 < 5000 to evolve: refused
            Assert.Equal(0, farm.dynamicModel.level);
            Assert.True(Find("EvolutionPopup/disabledEvolveButton").activeSelf);
            Run("wait 210", "call EvolutionPopup OnEvolveButtonClick"); // 240 plants earn 20 a second
            Assert.Equal(1, farm.dynamicModel.level);
            Assert.Equal(0, game.model.currentMoney);
            Assert.Equal(new[] { 0 }, farm.dynamicModel.cropLevels.ToArray());
            Assert.Equal(tomato.fruit_values[1], farm.fruitValue);
            Assert.Equal(1, Saved().farms[0].level);
            Run("wait 6.5");
            Assert.True(Visible("EvolutionLoadingScreen"));
            Run("wait 3");
            Assert.False(Visible("EvolutionLoadingScreen"));
            double plants = farm.plants; // the map taken again in the same session, the camera over the laboratory
            Run("tap MapController/Farm0/Crop0");
            Assert.Equal(plants + 1, farm.plants);
            Run("tap MapController/Farm0/CropHut");
            Assert.True(Visible("CropPopup"));
        }

        SaveModel Saved() => JsonConvert.DeserializeObject<SaveModel>(File.ReadAllText(Games.SaveFile(data)));

        [Fact]
        public void PrestigeThroughTheConfirmationResetsTheFarmsForInfinitySeeds()
        {
            Start(s => { s.money = s.totalMoneyEarned = 1e7; s.farms[0].cropLevels = new[] { 3, 1 }; });
            ClosePopups();
            Run("call MainMenu OnPrestigeButtonClick", "call PrestigePopup OnPrestigeButtonClick");
            Assert.True(Visible("ConfirmationPopup"));
            Run("call ConfirmationPopup OnCancelButtonClick"); // changed their mind: nothing reset
            Assert.Equal(0, game.model.infinitySeeds);
            Assert.True(game.model.currentMoney >= 1e7);
            Run("wait 1", "call PrestigePopup OnPrestigeButtonClick", "call ConfirmationPopup OnAcceptButtonClick");
            var config = statics.GetGameConfig(); // floor(sqrt(1e7 / 1000)) = 100, and the extra seeds of a first prestige
            Assert.Equal(Math.Floor(Math.Pow(1e7 / config.prestige_earned_divider, config.prestige_earned_exponent)) + config.tutorial_extra_infinity_seeds, game.model.infinitySeeds);
            Assert.Equal(0, game.model.currentMoney);
            Assert.Equal(new[] { 0 }, farm.dynamicModel.cropLevels.ToArray());
            Assert.True(Visible("PrestigeLoadingScreen"));
            Run("wait 8");
            Assert.False(Visible("PrestigeLoadingScreen"));
            Assert.Equal(game.model.infinitySeeds, Saved().infinitySeeds);
        }

        [Fact]
        public void BuyingTheNextFarmAddsItAndStartsAgainWithItsSeeds()
        {
            Start(s => { s.money = 100; s.totalMoneyEarned = 30000; });
            ClosePopups();
            Run("tap MapController/Farm2/Laboratory"); // not the next farm: nothing opens
            Assert.False(Visible("BuyFarmPopup"));
            Run("tap MapController/Farm1/Laboratory");
            Assert.True(Visible("BuyFarmPopup"));
            Run("call BuyFarmPopup OnBuyButtonClick"); // 100 < 20000: refused
            Assert.Single(game.farmSystem.modelManager.models);
            Assert.True(Find("BuyFarmPopup/disabledBuyButton").activeSelf);
            Run("call BuyFarmPopup OnCloseButtonClick", "wait 1");
            Dispose();
            Start(s => { s.money = s.totalMoneyEarned = 30000; });
            ClosePopups();
            Run("tap MapController/Farm1/Laboratory", "call BuyFarmPopup OnBuyButtonClick");
            Assert.Equal(2, game.farmSystem.modelManager.models.Count);
            Assert.Equal(Math.Floor(Math.Sqrt(30000 / 1000.0)) + statics.farms["BANANA"].farm_seeds, game.model.infinitySeeds);
            Run("wait 8");
            Assert.True(Find("MapController/Farm1/ShippingDepot/Vehicle0").activeSelf); // its shipping depot shows
            Assert.Equal(2, Saved().farms.Length);
        }

        [Fact]
        public void BuildingASiloRaisesTheOfflineCap()
        {
            Start(s => { s.money = 600; s.farms[0].plants = 10; });
            ClosePopups();
            int now = game.model.timestamp;
            double hour = game.farmSystem.CalculateMoneyEarned(now - 3600, now);
            Assert.Equal(hour, game.farmSystem.CalculateSilosMoneyEarned(now - 3 * 3600, now), 6); // one silo: one hour
            Run("tap MapController/Silos/Silo0");
            Assert.True(Visible("SilosPopup"));
            double money = game.model.currentMoney;
            Run("call SilosPopup OnBuildSiloButtonClick");
            Assert.Equal(2, game.model.silos.silos);
            Assert.Equal(money - statics.GetGameConfig().silo_prices[1], game.model.currentMoney, 1);
            Assert.Equal(2 * hour, game.farmSystem.CalculateSilosMoneyEarned(now - 3 * 3600, now), 6);
            Run("call SilosPopup OnBuildSiloButtonClick"); // 5000 for the third: refused
            Assert.Equal(2, game.model.silos.silos);
        }

        [Fact]
        public void WelcomeBackShowsTheOfflineEarningsCappedByTheSilosAndAPauseAddsThem()
        {
            int past = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3 * 3600;
            Start(s => { s.money = 100; s.farms[0].plants = 10; s.timestamp = past; });
            Assert.True(Visible("WelcomeBackPopup"));
            double hour = 10 * statics.farms["TOMATO"].fruit_values[0] / 60.0 * 3600; // 10 fruits a minute for the one silo's hour
            Assert.Equal(100 + hour, game.model.currentMoney, 0);
            Run("call WelcomeBackPopup OnContinueButtonClick", "wait 1");
            Assert.False(Visible("WelcomeBackPopup"));
            ClosePopups();
            Run("pause", "wait 600");
            double money = game.model.currentMoney;
            Run("resume", "wait 0.2");
            Assert.InRange(game.model.currentMoney - money, 0.99 * 600 * 10 * 5 / 60.0, 1.01 * 600 * 10 * 5 / 60.0); // the 10 minutes away
            Assert.False(Visible("WelcomeBackPopup"));
            Dispose();
            Start(s => { s.money = 100; s.farms[0].plants = 10; s.timestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60; });
            Assert.False(Visible("WelcomeBackPopup")); // back after a minute only: the earnings without the popup
            Assert.InRange(game.model.currentMoney, 100 + 59 * 10 * 5 / 60.0, 100 + 65 * 10 * 5 / 60.0);
            Dispose(); // a booster that ends while away: the plants grown before its end go on growing after it
            Start(s => { s.farms[0].researchLevels = new System.Collections.Generic.Dictionary<string, int> { ["UNLOCK_MANAGER"] = 1 }; });
            int now = game.model.timestamp;
            game.model.boosterEndTimestamps[BoosterStaticModel.eBoosterId.BOLT_2] = now - 1800;
            farm.plants = 10;
            double boosted = game.farmSystem.CalculateMoneyEarned(now - 3600, now - 1800), after = game.farmSystem.CalculateMoneyEarned(now - 1800, now);
            farm.plants = 10;
            Assert.Equal(boosted + after, game.farmSystem.CalculateMoneyEarned(now - 3600, now), 6);
        }
    }
}
