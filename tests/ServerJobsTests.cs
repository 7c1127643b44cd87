using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Zenject;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.idlecats;
using Object = UnityEngine.Object;

namespace Tests
{
    // Idle Cats' jobs that reach the server stand-in, the store and the ads, played with the host's commands on the host's
    // scene builders (the main tutorial skipped by the game's debug setting; a fresh data folder each, a second start on it
    // is the next start). Every answer is computed by the server stand-in from the request; the store answers unpaid.
    public class ServerJobsTests : IdleCatsPlay
    {
        public ServerJobsTests() : base("serverjobs") { }

        static int Gems => ProjectContext.Instance.Container.Resolve<UserController>().GetResourceAmount("gems");
        static int Now => ProjectContext.Instance.Container.Resolve<ServerTimeController>().GetServerTimestamp();

        string UserFile => Games.UserFile(data);
        JObject User => JObject.Parse(File.ReadAllText(UserFile));
        void EditUser(Action<JObject> edit) { var user = User; edit(user); File.WriteAllText(UserFile, user.ToString()); }

        [Fact]
        public void PremiumResearchWithGemsLevelsUpAndBringsTheMayorAndTooFewGemsAreRefusedByTheServer()
        {
            Play(() =>
            {
                ToMainMenu(); // 35 gems
                Run("call MainMenu OnPremiumResearchButtonClick", "wait 0.5", "call \"enhancedScroller/Cell 0\" OnButtonClick");
                Until(() => Gems == 25);
                Assert.Equal(1, Game.model.GetResearchByTemplateId("FRIEND_TOWNHALL").level);
                Assert.NotNull(Game.farmSystem.modelManager.models[0].mayor);
                Run("call \"enhancedScroller/Cell 2\" OnButtonClick"); // the scientist, 15 gems
                Until(() => Gems == 10);
                Run("call \"enhancedScroller/Cell 0\" OnButtonClick", "wait 1"); // 20 gems: refused
                Assert.Equal(10, Gems);
                Assert.Equal(1, Game.model.GetResearchByTemplateId("FRIEND_TOWNHALL").level);
                Assert.Equal(10, (int)User["player"]["resources"]["gems"]);
            });
        }

        [Fact]
        public void ProLicenseUnpaidInTheStoreGrantsNothingOnTheClientOrTheServer()
        {
            Play(() =>
            {
                ToMainMenu();
                Run("tap MapController/Silos/Silo0", "wait 0.5", "call SilosPopup OnBuyLicenseButtonClick", "wait 1");
                Assert.False(Menu<WaitPopup>().isVisible);
                Assert.Equal(Language.Get("UI_SILOS_POPUP_STANDARD_LICENSE", "UI"), Menu<SilosPopup>().licenseNameLabel.text);
                Assert.Equal(0, Game.model.GetResearchByTemplateId("PRO_LICENSE").level);
                Assert.Null(User["dynamicData"]["premiumResearches"]?["PRO_LICENSE"]);
            });
        }

        [Fact]
        public void VideosMultiplyEarningsForTheirTimeAndTheGemPrizeIsGivenOnceADay()
        {
            Play(() =>
            {
                ToMainMenu();
                for (int i = 0; i < 10; i++) Run("tap MapController/Farm0/Crop0");
                Run("wait 15");
                double earnings = Game.model.moneyEarnings;
                Run("call MainMenu OnVideoButtonClick", "wait 0.5", "call MultiplyEarningsPopup OnWatchMoreButtonClick", "wait 2");
                Assert.InRange(Game.model.finishVideoPowerUpTimestamp - Now, Game.GetVideoBonusDuration() - 2, Game.GetVideoBonusDuration());
                Assert.Equal(2 * earnings, Game.model.moneyEarnings, 3);
                Run("call MultiplyEarningsPopup OnWatchMoreButtonClick", "wait 2", "call MultiplyEarningsPopup OnWatchMoreButtonClick", "wait 2");
                Assert.InRange(Game.model.finishVideoPowerUpTimestamp - Now, Game.GetMaxVideoPowerUpDuration() - 5, Game.GetMaxVideoPowerUpDuration()); // 12 hours at most
                Run("call MultiplyEarningsPopup OnClaimButtonClick");
                Until(() => Gems == 40);
                Run("call MultiplyEarningsPopup OnClaimButtonClick", "wait 1"); // again the same day: refused
                Assert.Equal(40, Gems);
                Assert.Equal(40, (int)User["player"]["resources"]["gems"]);
                Assert.Equal("40", Menu<MainMenu>().gemsLabel.text);
            });
        }

        [Fact]
        public void BirdsSpawnATapGivesCashAndTheGoldBirdsGemsComeThroughTheServerOnce()
        {
            Play(() =>
            {
                ToMainMenu();
                var black = ProjectContext.Instance.Container.Resolve<GameStaticModel>().GetDrone("BLACK");
                black.min_wait_time = black.max_wait_time = 30; // a second black bird 30 s after the first, then no more
                Run("wait 21");
                var first = Commands.Find("Bird_black/Body").transform.position;
                double money = Game.model.currentMoney;
                Run("tap Bird_black/Body", "wait 1.5");
                Assert.True(Game.model.currentMoney > money);
                black.min_wait_time = black.max_wait_time = 1000;
                Run("wait 30");
                Assert.NotEqual(first, Commands.Find("Bird_black/Body").transform.position); // each bird turned its own way
                money = Game.model.currentMoney;
                Run("tap Bird_black/Body", "wait 1.5");
                Assert.True(Game.model.currentMoney > money);
                ProjectContext.Instance.Container.Resolve<GameStaticModel>().GetDrone("GOLD").cash_probability = 0; // its gems prize
                Run("wait 40", "tap Bird_gold/Body");
                Until(() => Menu<BirdVideoPopup>().isVisible);
                int prize = int.Parse(Menu<BirdVideoPopup>().amountLabel.text);
                Run("call BirdVideoPopup OnWatchVideoButtonClick");
                Until(() => Gems == 35 + prize);
                Run("call BirdVideoPopup OnWatchVideoButtonClick", "wait 2"); // no second claim of the same bird
                Assert.Equal(35 + prize, Gems);
                Assert.Equal(35 + prize, (int)User["player"]["resources"]["gems"]);
            });
        }

        [Fact]
        public void BoosterBoughtWithGemsDoublesEarningsForItsTimeTooFewGemsAndNoneLeftAreRefused()
        {
            Play(() =>
            {
                ToMainMenu();
                for (int i = 0; i < 10; i++) Run("tap MapController/Farm0/Crop0");
                Run("wait 15", "call MainMenu OnShopButtonClick", "wait 0.5", "call ShopPopup/boosterShopWidget0 OnButtonClick"); // BOLT_2, 20 gems
                Until(() => Gems == 15);
                Run("call ShopPopup/boosterShopWidget1 OnButtonClick", "wait 1"); // BOLT_4, 40 gems: too few
                Assert.Equal(15, Gems);
                Assert.Equal(1, (int)User["dynamicData"]["items"]["BOLT_2"]["quantity"]);
                Assert.Null(User["dynamicData"]["items"]["BOLT_4"]);
                double earnings = Game.model.moneyEarnings;
                Run("call ShopPopup OnCloseButtonClick", "call MainMenu OnBoosterInventoryButtonClick", "wait 0.5", "call BoosterInventoryPopup/boosterItemWidget0 OnButtonClick");
                Until(() => Game.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_2) > 0);
                int end = Game.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_2);
                Assert.InRange(end - Now, 3598, 3600);
                Run("wait 0.5");
                Assert.Equal(2 * earnings, Game.model.moneyEarnings, 3);
                Run("call BoosterInventoryPopup/boosterItemWidget0 OnButtonClick", "wait 1"); // none left: the server refuses
                Assert.Equal(end, Game.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_2));
                Assert.Equal(0, (int)User["dynamicData"]["items"]["BOLT_2"]["quantity"]);
            });
        }

        [Fact] // booster durations
        public void EachBoosterRunsForItsDurationAgainExtendsItAndTheTimeMachineAddsAnHoursEarnings()
        {
            Play(() => ToMainMenu());
            EditUser(user => user["player"]["resources"]["gems"] = 500);
            Play(() =>
            {
                var data = ProjectContext.Instance.Container.Resolve<GameStaticModel>();
                Until(() => Menu<SalePopup>().isVisible);
                Run("call SalePopup OnCloseButtonClick", "wait 0.5");
                for (int i = 0; i < 10; i++) Run("tap MapController/Farm0/Crop0");
                Run("wait 5", "call MainMenu OnShopButtonClick", "wait 0.5");
                foreach (int widget in new[] { 2, 3, 4, 4, 5 }) // BOLT_50, ULTRA_CAT, 2 MANY_BIRD, TIME_MACHINE
                {
                    int gems = Gems;
                    Run("call ShopPopup/boosterShopWidget" + widget + " OnButtonClick");
                    Until(() => Gems < gems);
                }
                Run("call ShopPopup OnCloseButtonClick", "call MainMenu OnBoosterInventoryButtonClick", "wait 0.5");
                foreach (var id in new[] { BoosterStaticModel.eBoosterId.BOLT_50, BoosterStaticModel.eBoosterId.ULTRA_CAT, BoosterStaticModel.eBoosterId.MANY_BIRD, BoosterStaticModel.eBoosterId.MANY_BIRD })
                {
                    int end = Game.model.GetBoosterEndTimestamp(id);
                    Run("call BoosterInventoryPopup/boosterItemWidget" + (int)id + " OnButtonClick");
                    Until(() => Game.model.GetBoosterEndTimestamp(id) != end);
                }
                foreach (var id in new[] { BoosterStaticModel.eBoosterId.BOLT_50, BoosterStaticModel.eBoosterId.ULTRA_CAT })
                    Assert.InRange(Game.model.GetBoosterEndTimestamp(id) - Now, data.GetBooster(id.ToString()).duration - 5, data.GetBooster(id.ToString()).duration);
                int manyBirds = 2 * data.GetBooster("MANY_BIRD").duration;
                Assert.InRange(Game.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.MANY_BIRD) - Now, manyBirds - 5, manyBirds);
                int bolt50 = Game.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_50);
                double money = Game.model.currentMoney, hour = Game.farmSystem.CalculateMoneyEarned(Now, Now + 3600);
                Run("call BoosterInventoryPopup/boosterItemWidget5 OnButtonClick");
                Until(() => Game.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_50) < bolt50);
                Assert.Equal(bolt50 - 3600, Game.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_50));
                Assert.InRange(Game.model.currentMoney - money, 0.95 * hour, 1.1 * hour);
                Assert.True(hour > 0);
            });
        }

        [Fact]
        public void ShopGemPackUnpaidInTheStoreGivesNoGemsOnTheClientOrTheServer()
        {
            Play(() =>
            {
                ToMainMenu();
                Run("call MainMenu OnShopButtonClick", "wait 0.5");
                Assert.Equal("$ 2", Menu<ShopPopup>().shopWidgets[0].priceLabel.text); // the store's price
                Run("call ShopPopup/shopWidget0 OnButtonClick", "wait 1");
                Assert.False(Menu<WaitPopup>().isVisible);
                Assert.False(Menu<LabelPopup>().isVisible);
                Assert.Equal(35, Gems);
                Assert.Equal("35", Menu<MainMenu>().gemsLabel.text);
                Assert.Equal(35, (int)User["player"]["resources"]["gems"]);
            });
        }

        [Fact] // yesterday's local sale was the first of its tier, today's is the next (a Pro License, a card and a booster)
        public void TheLocalSaleIsCreatedOnBootShownByItsPopupAndButtonAndAnUnpaidPurchaseKeepsIt()
        {
            Directory.CreateDirectory(Path.Combine(data, "persistent"));
            File.WriteAllText(Path.Combine(data, "persistent", "PlayerPrefs.json"),
                "{\"LastSaleIndex\":\"i:0\",\"LastSaleStartDate\":\"i:" + DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds() + "\"}");
            Play(() =>
            {
                ToMainMenu();
                var sale = ProjectContext.Instance.Container.Resolve<GameDynamicModel>("localplayer").sales.Values.Single();
                Assert.Equal("CATS_SALE_2", sale.id);
                Assert.True(Menu<MainMenu>().saleButtonWidgets[0].gameObject.activeSelf);
                Run("call MainMenu/saleButtonWidget0 OnButtonClick", "wait 0.5");
                var popup = Menu<SalePopup>();
                Assert.True(popup.isVisible && popup.licenseWidget.gameObject.activeSelf && !popup.cardSaleWidgets[0].gameObject.activeSelf);
                Assert.Equal(new[] { "+1 Scientist", "+1 Bolt x4" }, popup.cardSaleWidgets.Skip(1).Select(w => w.nameLabel.text));
                Assert.Equal("$ 6", popup.buyButton.label.text);
                Assert.NotEmpty(popup.timeLeftLabel.text);
                Run("call SalePopup OnBuyButtonClick", "wait 1");
                Assert.False(Menu<WaitPopup>().isVisible);
                Assert.Equal(35, Gems);
                Assert.Same(sale, ProjectContext.Instance.Container.Resolve<GameDynamicModel>("localplayer").sales.Values.Single());
            });
        }

        [Fact]
        public void QuestProgressCountsUpTheClaimGivesItsRewardAndTheServerSetsTheNextQuest()
        {
            Play(() =>
            {
                ToMainMenu();
                Assert.Equal("QUEST_PLANTS_1", Game.model.currentQuest.Template.id);
                for (int i = 0; i < 25; i++) Run("tap MapController/Farm0/Crop0");
                Run("wait 0.5");
                Assert.True(Game.model.currentLocalQuest.progressValue >= 20);
                double money = Game.model.currentMoney;
                Run("call MainMenu OnQuestButtonClick", "wait 0.5", "call QuestPopup OnClaimButtonClick", "call QuestPopup OnClaimButtonClick"); // a double tap claims once
                Until(() => Game.model.currentQuest.Template.id != "QUEST_PLANTS_1");
                Assert.Equal("QUEST_RESEARCH_1", Game.model.currentQuest.Template.id);
                Assert.InRange(Game.model.currentMoney - money, 100, 110);
                Assert.Equal(new[] { "QUEST_RESEARCH_1" }, User["dynamicData"]["questGroups"]["DEFAULT_QUEST"]["quests"].Select(q => (string)q));
                Run("call MainMenu OnQuestButtonClick", "wait 0.5");
                Assert.Equal("2/7", Menu<QuestPopup>().questCountLabel.text);
            });
        }

        [Fact]
        public void DailyRewardIsShownWhenDueClaimedOnceAndTheNextDayGivesTheNextOne()
        {
            Play(() =>
            {
                Assert.True(Menu<DailyRewardPopup>().isVisible);
                Run("call DailyRewardPopup OnClaimQuestClick");
                Until(() => Menu<MainMenu>().gemsLabel.text == "35");
                Run("call DailyRewardPopup OnClaimQuestClick", "wait 1"); // again: the server refuses
                Assert.Equal(35, Gems);
            });
            Play(() => Assert.False(Menu<DailyRewardPopup>().isVisible)); // the same day
            EditUser(user => user["dynamicData"]["quests"]["DAILY_REWARD_2"]["start_time"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1); // the next day
            Play(() =>
            {
                Assert.True(Menu<DailyRewardPopup>().isVisible);
                Assert.Equal(Language.Get("DAILY_REWARD_2", "QUESTS"), Menu<DailyRewardPopup>().dayLabel.text);
                Run("call DailyRewardPopup OnClaimQuestClick");
                Until(() => Gems == 45);
                Assert.Equal(45, (int)User["player"]["resources"]["gems"]);
            });
        }

        [Fact]
        public void TheGameIsSavedLocallyAndOnTheServerAndTheNextStartLoadsTheBetterSave()
        {
            double money = 0;
            Play(() =>
            {
                ToMainMenu();
                for (int i = 0; i < 10; i++) Run("tap MapController/Farm0/Crop0");
                Run("wait 5");
                money = Game.model.currentMoney;
            });
            var remote = JObject.Parse((string)User["saves"]["Save"]["body"]);
            Assert.Equal(10, (double)remote["farms"][0]["plants"]);
            Assert.True(File.Exists(Games.SaveFile(data)));
            var local = JObject.Parse(File.ReadAllText(Games.SaveFile(data)));
            local["money"] = 1; // an older local save
            local["timestamp"] = (int)remote["timestamp"] - 100;
            File.WriteAllText(Games.SaveFile(data), local.ToString());
            Play(() =>
            {
                Assert.Equal(10, Game.farmSystem.modelManager.models[0].dynamicModel.plants, 0);
                Assert.True(Game.model.currentMoney >= money);
            });
        }

        [Fact] // the remote or the local save
        public void RemoteSaveIsBetterWithMoreSeedsThenMoreFarmsThenHigherLastFarmThenNotOlder()
        {
            var better = typeof(GameController).GetMethod("IsRemoteSaveBetter", BindingFlags.Instance | BindingFlags.NonPublic);
            var game = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(GameController));
            bool RemoteIsBetter(SaveModel remote, SaveModel local) => (bool)better.Invoke(game, new object[] { remote, local });
            SaveModel Save(double seeds, int timestamp, params int[] levels) =>
                new SaveModel { infinitySeeds = seeds, timestamp = timestamp, farms = levels.Select(l => new SaveFarmModel { level = l }).ToArray() };
            Assert.False(RemoteIsBetter(null, Save(0, 0, 0)));
            Assert.True(RemoteIsBetter(Save(0, 0, 0), null));
            Assert.True(RemoteIsBetter(Save(5, 0, 0), Save(1, 9, 3, 3)));
            Assert.False(RemoteIsBetter(Save(1, 9, 3, 3), Save(5, 0, 0)));
            Assert.True(RemoteIsBetter(Save(1, 0, 0, 0), Save(1, 9, 3)));
            Assert.False(RemoteIsBetter(Save(1, 9, 3), Save(1, 0, 0, 0)));
            Assert.True(RemoteIsBetter(Save(1, 0, 0, 2), Save(1, 9, 3, 1)));
            Assert.False(RemoteIsBetter(Save(1, 9, 3, 1), Save(1, 0, 0, 2)));
            Assert.False(RemoteIsBetter(Save(1, 5, 2, 2), Save(1, 6, 2, 2)));
            Assert.True(RemoteIsBetter(Save(1, 6, 2, 2), Save(1, 6, 2, 2)));
        }
    }
}
