using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using GameAnalyticsSDK;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Zenject;
using Zaltanix.Core.Game.Funnel;
using zaltanix;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.friends;
using Zaltanix.Core.Game.Base.Systems;
using zaltanix.chests;
using zaltanix.core.model.character;
using zaltanix.coreserver.calls;
using Zaltanix.RPG.Stats;
using zaltanix.inapp;
using zaltanix.ranking;
using zaltanix.video;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Frameworks.Clans.Systems;

namespace Tests
{
    // The template game booted through its scene builders against the server stand-in, for the framework systems
    // its installers join.
    public class FrameworkSystemsTests : TemplateFixture
    {
        // Runs frames until the condition holds (the server stand-in answers on its own thread).
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 2000 && !done(); i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(1); }
            Assert.True(done());
        }

        // A command sent straight to the server stand-in, as another player's client would.
        JObject Post(string command, JObject parameters)
        {
            using var client = new HttpClient();
            var body = new JObject { ["command"] = command, ["parameters"] = parameters }.ToString();
            return JObject.Parse(client.PostAsync(address + command.TrimStart('/'), new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void FriendsAcceptGiftRemoveInviteAndCancel()
        {
            var friends = Resolve<FriendsSystem>();
            FriendModel model() => (FriendModel)Resolve<IGameDynamicModel>("localplayer").GetType().GetField("friends").GetValue(Resolve<IGameDynamicModel>("localplayer"));
            string other = (string)Post("/User/Register", new JObject { ["device"] = "other" })["session"];
            int? failed = null;
            bool ok = false;
            void Run(Action<Action, Action<int>> call) { ok = false; failed = null; call(() => ok = true, code => failed = code); Until(() => ok || failed != null); }

            Assert.Equal(1, (int)Post("/Friends/Invite", new JObject { ["session"] = other, ["nick"] = "Player" })["result"]);
            Run((o, f) => friends.CancelFriend("Player", "m1", o, f));
            Assert.True(ok);
            Run((o, f) => friends.AcceptFriend("Player", "m1", o, f));
            Assert.Equal(ErrorCodes.FriendsUserNotPending, failed);
            Assert.Equal(1, (int)Post("/Friends/Invite", new JObject { ["session"] = other, ["nick"] = "Player" })["result"]);
            Run((o, f) => friends.AcceptFriend("Player", "m2", o, f));
            Run(friends.RefreshFriends);
            Assert.True(ok);
            Assert.Equal(1, model().friendsCount);
            Assert.NotNull(model().GetFriendByNick("Player"));
            Run((o, f) => friends.SendGift("Player", o, f));
            Assert.True(ok);
            Run((o, f) => friends.SendGift("Player", o, f));
            Assert.Equal(ErrorCodes.FriendsTodayMaxFriendsReached, failed);
            Server.GameServer.ClockOffset = 86400;  // a day later
            Run((o, f) => friends.SendGift("Player", o, f));
            Assert.True(ok);
            Run((o, f) => friends.DeleteFriends(new[] { "Player" }, o, f));
            Run(friends.RefreshFriends);
            Assert.Equal(0, model().friendsCount);
            Run((o, f) => friends.InviteFriend("Player", o, f));
            Assert.True(ok);
        }

        [Fact]
        public void RankingRefreshesFromTheServerAndExpiresAfterItsTime()
        {
            var rankings = Resolve<IRankingController>();
            Assert.True(rankings.IsRankingExpired("elo"));
            bool ok = false;
            rankings.RefreshRanking("elo", () => ok = true, null);
            Until(() => ok);
            Assert.Equal(1, rankings.GetRanking("elo").position);
            Assert.False(rankings.IsRankingExpired("elo"));
            PlayerLoop.Step((int)(Resolve<RankingSettings>().expirationDuration / PlayerLoop.FrameDelta) + 1);
            Assert.True(rankings.IsRankingExpired("elo"));
        }

        [Fact] // the last video of the day from the template main menu's video button
        public void RewardedVideosStopAtTheDailyCapAndTheirEventsReachGameAnalytics()
        {
            var video = Resolve<VideoAdSystem>();
            int cap = Resolve<IGameStaticModel>().GetConfiguration().max_daily_video_ads;
            video.watchedVideos = cap - 1;
            var commands = new TemplateCommands();
            commands.Run("tap mainMenuButton");
            commands.Run("tap videoAdsButton");
            Until(() => video.watchedVideos == cap);
            Assert.True(video.IsMaxWatchedVideosReached());
            bool? shown = null;
            video.ShowVideo("test", s => shown = s);
            Assert.False(shown);
            Assert.Contains(GameAnalytics.SentEvents, e => e.Contains("IronSource"));
            Assert.Contains(GameAnalytics.SentEvents, e => e.Contains("MaxVideos"));
        }

        [Fact] // unpaid in-apps and an in-game purchase run in the template's in-game editor (TemplateTests)
        public void AnInAppPaidInTheStoreIsRefusedByTheServerForItsReceiptAndGivesNothing()
        {
            var inApps = Resolve<IInAppSystem>();
            Until(() => Resolve<INativeInAppSystem>().areNativeInAppsLoaded);
            var data = Resolve<IGameStaticModel>();
            int gems = Resolve<UserModel>("localplayer").resources["GEMS"].Value;
            Prime31.GoogleIAB.ForceNextPurchaseSuccessForTest();
            CallInApp ended = null;
            inApps.Purchase(data.GetInApp("GEMS_PACK"), "test", c => ended = c);
            Until(() => ended != null);
            Assert.Equal(ErrorCodes.InAppInvalidReceipt, ended.errorCode);
            Assert.Equal(gems, Resolve<UserModel>("localplayer").resources["GEMS"].Value);
        }

        [Fact]
        public void ChestStartsOpeningIsRefusedEarlyAndFinishesWhenItsTimeIsUp()
        {
            var chests = Resolve<ChestSystem>();
            Resolve<zaltanix.buildings.BuildingSystem>().Init();  // its resources and their premium prices, as the city building menu loads them
            var chest = Resolve<IGameDynamicModel>("localplayer").GetPlayerChest("CHEST_1");
            int? error = null;
            bool started = false;
            chests.StartOpen("CHEST_1", () => started = true, e => error = e);
            Until(() => started || error != null);
            Assert.True(chest.isOpening);
            Assert.Equal(3600, (chest.finishOpenTime - chest.startOpenTime).TotalSeconds);
            chests.FinishOpen("CHEST_1", "CHEST_1", null, e => error = e);
            Assert.Equal(ErrorCodes.ChestsInvalidTime, error);
            Assert.Equal(60, chests.GetOpenInstantlyPriceQuantity(chest, out _));  // 3600 s at 60 s a gem; the player has 50
            chests.FinishOpenInstantly("CHEST_1", "CHEST_1", null, e => error = e);
            Assert.Equal(ErrorCodes.ChestsNotEnoughResources, error);

            Server.GameServer.ClockOffset = 3600;  // an hour later: the client's clock follows the server's replies
            bool synced = false;
            Resolve<IRankingController>().RefreshRanking("elo", () => synced = true, null);
            Until(() => synced);
            GachaPrizesModel[] prizes = null;
            error = null;
            chests.FinishOpen("CHEST_1", "CHEST_1", p => prizes = p, e => error = e);
            Until(() => prizes != null || error != null);
            Assert.Equal(new[] { "GOLD", "WOOD" }, prizes.Select(p => p.json));  // the WOODEN gacha's coins and wood
            Assert.Null(Resolve<IGameDynamicModel>("localplayer").GetPlayerChest("CHEST_1"));
            Assert.Null(Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<ChestModel>>().Find("CHEST_1"));

            prizes = null;
            chests.FinishOpenFree("FREE_CHEST_1", p => prizes = p, e => error = e);  // the new user's free chest, its hour long up
            Until(() => prizes != null || error != null);
            Assert.Equal(new[] { "GOLD", "WOOD" }, prizes.Select(p => p.json));
            Assert.Null(Resolve<IGameDynamicModel>("localplayer").GetFreeChest("FREE_CHEST_1"));
        }

        [Fact]
        public void InboxRefreshesSortedMessagesThenClaimsAndDeletesThem()
        {
            var inbox = Resolve<CoreInBoxSystem>();
            string other = (string)Post("/User/Register", new JObject { ["device"] = "other" })["session"];
            for (int i = 0; i < 2; i++)
                Assert.Equal(1, (int)Post("/Friends/Invite", new JObject { ["session"] = other, ["nick"] = "Player" })["result"]);
            bool done = false, failed = false;
            inbox.Refresh(c => done = true, c => failed = true);
            Until(() => done || failed);
            Assert.Equal(2, inbox.GetMessageCount());
            var ids = inbox.GetSortedMessagesIds();
            Assert.True(inbox.GetMessage(ids[0]).expiration <= inbox.GetMessage(ids[1]).expiration);
            Assert.Equal("FRIEND_REQUEST", inbox.GetMessage(ids[0]).type);

            done = false;
            inbox.Claim(ids[0], c => done = true, c => failed = true);
            Until(() => done || failed);
            Assert.Equal(new[] { ids[1] }, inbox.GetMessagesIds());
            done = false;
            inbox.Delete(ids[1], c => done = true, c => failed = true);
            Until(() => done || failed);
            Assert.Empty(inbox.GetMessagesIds());
            Assert.Equal(0, inbox.GetMessageCount());
            inbox.Delete(ids[1], c => done = true, c => failed = true);
            Until(() => failed);

            foreach (bool accept in new[] { false, true })  // a friend request cancelled, then one accepted
            {
                Post("/Friends/Invite", new JObject { ["session"] = other, ["nick"] = "Player" });
                done = false;
                inbox.Refresh(c => done = true, c => failed = true);
                Until(() => done);
                Assert.Equal(1, inbox.GetMessageCount());
                done = false;
                if (accept) Resolve<FriendsSystem>().AcceptFriend("Player", inbox.GetMessagesIds()[0], () => done = true, null);
                else Resolve<FriendsSystem>().CancelFriend("Player", inbox.GetMessagesIds()[0], () => done = true, null);
                Until(() => done);
                Assert.Empty(inbox.GetMessagesIds());
                Assert.Equal(0, inbox.GetMessageCount());
            }
        }
        [Fact] // ELIXIR is crafted from two POTIONs and 10 GOLD (the player holds 5 POTIONs)
        public void CraftingSpendsMaterialsAndCurrencyAndImprovingLevelsTheItem()
        {
            var items = Resolve<ItemSystem>();
            var bag = Resolve<IWarehouse<Inventory>>().Find("BASE");
            var user = Resolve<UserModel>("localplayer");
            bool? crafted = null;
            Assert.Equal(ErrorCodes.ItemsNone, items.CraftItem("ELIXIR", bag, ok => crafted = ok));
            Until(() => crafted != null);
            Assert.True(crafted);
            var elixir = bag.GetitemByTemplate("ELIXIR");
            Assert.Equal(3, bag.GetitemByTemplate("POTION").Quantity);
            Assert.Equal(990, user.resources["GOLD"].Value);

            bool? improved = null;
            Assert.Equal(ErrorCodes.ItemsNone, items.ImproveItem(elixir.Id, bag, ok => improved = ok));
            Until(() => improved != null);
            Assert.True(improved);
            Assert.Equal(2, Resolve<IWarehouse<Item>>().Find(elixir.Id).Level);  // shown from 1: data level 1
            Assert.Equal(1, bag.GetitemByTemplate("POTION").Quantity);
            Assert.Equal(ErrorCodes.ItemsCraftingInsufficientItems, items.ImproveItem(elixir.Id, bag));
            Assert.Equal(ErrorCodes.ItemsCraftingInsufficientItems, items.CraftItem("ELIXIR", bag, ok => crafted = ok));  // one POTION of two
            Assert.Equal(ErrorCodes.ItemsInvalidOperation, items.CraftItem("SWORD", bag));  // not craftable: "none"
            var record = JObject.Parse(File.ReadAllText(Games.UserFile(data)));
            Assert.Equal(990, (int)record["player"]["resources"]["GOLD"]);                  // nothing spent on the server
            Assert.Equal(990, user.resources["GOLD"].Value);                                 // nor on the client
            Assert.Equal(1, (int)record["dynamicData"]["items"]["POTION_1"]["quantity"]);
            Assert.Equal(ErrorCodes.ItemsInvalidOperation, items.ImproveItem("SWORD_1", bag));  // not craftable: "none"
            var sword = items.CreateNewItem("SWORD");                                       // a second sword takes its own slot
            Assert.True(bag.AddItem(sword));
            Assert.Equal(new[] { 1, 0, 4 }, new[] { Resolve<IWarehouse<Item>>().Find("SWORD_1").Quantity, bag.GetSlotPostion("SWORD_1"), bag.GetSlotPostion(sword.Id) });
        }

        [Fact] // the main character, a HERO at its max level 10, evolves into HERO2 for 100 GOLD and 2 POTIONs
        public void FactoryMakesCharactersWithTheirStatsAndAMaxLevelCharacterEvolves()
        {
            var factory = Resolve<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>();
            var template = Resolve<IGameStaticModel>().GetCharacter("HERO");
            var rookie = factory.Create(template, new CharacterDynamicModel { id = "C2", templateId = "HERO", level = 1, inventories = new[] { "EQUIP" }, equipped_items = new string[0] });
            var hero = Resolve<IWarehouse<Character>>().Find("MAIN_PLAYER-" + Resolve<UserModel>("localplayer").id_user);
            Assert.Equal(10, hero.MaxLevel);
            Assert.True(hero.GetStatValue(StatType.MAX_HP) > rookie.GetStatValue(StatType.MAX_HP));

            for (int i = 0; i < 2; i++)
            {
                var call = Resolve<CallCharacterEvolve.Factory>().Create();
                call.Id = hero.Id;
                bool? evolved = null;
                call.Call(c => evolved = true, c => evolved = false);
                Until(() => evolved != null);
                Assert.Equal(i == 0, evolved);
                if (i == 1) Assert.Equal(ErrorCodes.CharacterInvalidDefinition, call.errorCode);  // HERO2 evolves no further
                else Assert.Equal(hero.Id, call.id);
            }
            Assert.Equal("HERO2", hero.Data.templateId);
            Assert.Equal(1, hero.Data.level);
            Assert.Equal(3, Resolve<IWarehouse<Item>>().Find("POTION_1").Quantity);
        }

        [Fact] // the DAILY spin is free once an hour, then costs 5 GEMS; its gacha gives 5-10 GOLD
        public void SpinIsFreeOnceAnHourThenPaidAndItsPrizesAreGiven()
        {
            var user = Resolve<UserModel>("localplayer");
            for (int i = 0; i < 2; i++)
            {
                CallSpinLaunch spun = null;
                bool failed = false;
                int gold = user.resources["GOLD"].Value;
                Resolve<zaltanix.gacha.GachaSpinSystem>().Spin("DAILY", c => spun = c, c => failed = true);
                Until(() => spun != null || failed);
                Assert.Equal("GOLD", spun.prizes.Single().json);
                Assert.InRange(user.resources["GOLD"].Value - gold, 5, 10);
                Assert.Equal(spun.prizes[0].value, user.resources["GOLD"].Value - gold);
                Assert.Equal(i == 0 ? 50 : 45, user.resources["GEMS"].Value);
            }
        }

        [Fact]
        public void ClansAreFoundJoinedLeftCreatedAtTheirCostAndLevelAndTheLeaderKicks()
        {
            var clans = Resolve<IClanSystem>();
            var user = Resolve<UserModel>("localplayer");
            var other = Post("/User/Register", new JObject { ["device"] = "other" });
            string session = (string)other["session"], otherId = (string)other["player"]["id_user"];
            Post("/Clans/Create", new JObject { ["session"] = session, ["clan_id"] = "DOGS", ["name"] = "Dogs" });
            EClanOperationError? error = null;
            IClan clan = null;
            void Run(Func<Action<IClan, EClanOperationError>, bool> call) { error = null; clan = null; call((c, e) => { clan = c; error = e; }); Until(() => error != null); }

            IEnumerable<IClan> found = null;
            clans.Find("dog", (c, e) => found = c);
            Until(() => found != null);
            Assert.Equal(otherId, found.Single().LeaderId);
            Run(o => clans.Join("DOGS", o));
            Assert.True(clans.IsMember() && !clans.IsLeader());
            Assert.Equal(2, clan.Members.Count());
            Run(o => clans.KickPlayer("DOGS", otherId, e => o(null, e)));
            Assert.Equal(EClanOperationError.NotEnoughPermissions, error);  // leader only
            Run(o => clans.Leave("DOGS", e => o(null, e)));
            Assert.False(clans.IsMember());
            Run(o => clans.Join("DOGS", o));
            Assert.Equal(EClanOperationError.ExitDelayNotExpired, error);

            var config = Resolve<IGameStaticModel>().GetConfiguration();
            config.clan_creation_min_level = 11;
            Run(o => clans.Create("Cats", "", null, o));
            Assert.Equal(EClanOperationError.NotEnoughLevel, error);
            config.clan_creation_min_level = 5;
            Run(o => clans.Create("Cats", "", null, o));
            Assert.Equal(EClanOperationError.None, error);
            Assert.True(clans.IsLeader());
            Assert.Equal(900, user.resources["GOLD"].Value);
            var cats = clan;
            Post("/Clans/Leave", new JObject { ["session"] = session, ["clan_id"] = "DOGS" });
            Post("/Clans/Join", new JObject { ["session"] = session, ["clan_id"] = cats.Id });
            Run(o => clans.KickPlayer(cats.Id, otherId, e => o(null, e)));
            Assert.Equal(EClanOperationError.None, error);
            Assert.Equal(new[] { user.id_user }, cats.Members.Select(m => m.Id));
        }

        // A game's resumable step: this one resumes when the tutorial's progress (0 before any) is its level.
        class ResumeAt : zaltanix.tutorial.actions.ResumableTutorialStep
        {
            public override bool ShouldResume() => Math.Max(0, Owner.GetComponent<zaltanix.tutorial.TutorialController>().GetProgress()) == tutorialStep.Value;
        }

        [Fact]
        public void TutorialSavesItsProgressThroughTheServerAndResumesAtTheStepItReached()
        {
            var go = new GameObject("Tutorial");
            go.SetActive(false);
            var fsm = go.AddComponent<PlayMakerFSM>();
            var tutorial = go.AddComponent<zaltanix.tutorial.TutorialController>();
            tutorial.fsm = fsm;
            tutorial.tutorialId = "Test";
            var welcome = fsm.Fsm.AddState("Welcome", new ResumeAt { tutorialStep = 0 });
            var save = fsm.Fsm.AddState("Save", new zaltanix.tutorial.actions.SetTutorialProgress { progressLevel = 1 });
            var second = fsm.Fsm.AddState("Second", new ResumeAt { tutorialStep = 1 });
            var end = fsm.Fsm.AddState("End", new zaltanix.tutorial.actions.FinishTutorial());
            fsm.Fsm.AddTransition(welcome, "FINISHED", save);
            fsm.Fsm.AddTransition(save, "FINISHED", second);
            fsm.Fsm.AddTransition(second, "DONE", end);
            fsm.Fsm.StartState = welcome;
            ProjectContext.Instance.Container.InjectGameObject(go);
            go.SetActive(true);

            Assert.True(tutorial.CanBeEnabled());
            tutorial.Enable();
            Until(() => tutorial.GetProgress() == 1);  // CallProgressSet answered: the dynamic data holds the step reached
            Assert.Equal("Second", fsm.ActiveStateName);

            tutorial.Disable();
            fsm.Fsm.Stop();
            tutorial.Enable();                         // a restart resumes at the step reached
            Assert.Equal("Second", fsm.ActiveStateName);
            bool finished = false;
            tutorial.finishCallback = () => finished = true;
            fsm.SendEvent("DONE");
            Until(() => tutorial.IsTutorialCompleted());
            Assert.True(finished);
            Assert.False(tutorial.isRunning);
            Assert.False(tutorial.CanBeEnabled());
        }
    }

    // Framework systems in the program that holds them (Idle Cats: the asset manager and its bundle, the sales, the local
    // notifications API on its project context).
    public class IdleCatsSystemsTests : IDisposable
    {
        readonly string data = Games.Folder("notify");

        public IdleCatsSystemsTests() { Games.IdleCats(data); }

        public void Dispose()
        {
            Games.Stop();
            Directory.Delete(data, true);
        }

        [Fact]
        public void ASalePaidInTheStoreIsStillRefusedByTheServerAndKept()
        {
            var container = ProjectContext.Instance.Container;
            for (int i = 0; i < 200 && !container.Resolve<INativeInAppSystem>().areNativeInAppsLoaded; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(1); }
            var sale = container.Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Core.Game.Base.Model.Sales.ISale>>().Single();
            var sales = container.Resolve<ISalesSystem>();
            bool? bought = null;
            Prime31.GoogleIAB.ForceNextPurchaseSuccessForTest();
            sales.Purchase(sale.Id, p => bought = true, () => bought = false);
            for (int i = 0; i < 500 && bought == null; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(2); }
            Assert.False(bought);
            Assert.Equal(SalesSystem.EError.SERVER_ERROR, ((SalesSystem)sales).LastOperationError);
            Assert.Same(sale, container.Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Core.Game.Base.Model.Sales.ISale>>().Single());
        }

        [Fact] // a new user's funnel is the first of the game's funnel settings
        public void FunnelNamesTheNewUsersFunnelAndACancelledSaleReportsIt()
        {
            var container = ProjectContext.Instance.Container;
            var funnel = container.Resolve<IFunnelSystem>();
            Assert.True(funnel.HasFunnel);
            Assert.Equal("organic", funnel.FunnelId);
            var sale = container.Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Core.Game.Base.Model.Sales.ISale>>().Single();
            bool? bought = null;
            container.Resolve<ISalesSystem>().Purchase(sale.Id, p => bought = true, () => bought = false);  // the store answers cancelled
            for (int i = 0; i < 500 && bought == null; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(2); }
            Assert.False(bought);
            Assert.Contains("design Sales:organic:Canceled:" + sale.Id, GameAnalytics.SentEvents);
        }

        [Fact] // the game data's bundle icons_android (icon_gem, icon_gold), loaded at boot by TaskLoadBundles from the server stand-in
        public void AssetManagerProvidesTheBootsBundleThenResourcesAndABundleRepositoryLoadsFromTheServedUrl()
        {
            var assets = ProjectContext.Instance.Container.Resolve<Zaltanix.Core.Game.AssetsProviders.IAssetProvider>();
            Assert.Equal("icons_android", PlayerPrefs.GetString("icon_gem"));
            var gem = assets.ProvideResourceByName<Sprite>("icon_gem");  // from the bundle, not a blank of Resources
            Assert.Equal("icon_gem", gem.name);
            Assert.NotSame(Resources.Load<Sprite>("icon_gem"), gem);
            Assert.Same(Resources.Load<Sprite>("icon_cat"), assets.ProvideResourceByName<Sprite>("icon_cat"));
            var colors = assets.ProvideResourceByName<TextAsset>("ColorLibrary");  // not in a bundle nor an atlas: from Resources
            Assert.Contains("{", colors.text);
            Assert.Null(assets.ProvideResourceByName<TextAsset>("NoSuchAsset"));

            var repositories = new Zaltanix.Core.Game.Bundles.BundleRepositories();
            var model = ProjectContext.Instance.Container.Resolve<IGameStaticModel>().GetBundleModel("icons_android");
            object error = null;
            foreach (var (name, url) in new[] { ("icons", model.URL), ("missing", model.URL + "_missing") })
            {
                var repository = repositories.CreateNewBundleRepositoryWithConfig(new Zaltanix.Core.Game.Bundles.RepositoryConfig
                    { monoB = ProjectContext.Instance, bundleName = name, url = url, taskOnError = e => error = e });
                var promise = repository.InitializeRepositoryTask();
                promise.Run();
                for (int i = 0; i < 500 && !promise.isDone && error == null; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(2); }
            }
            Assert.True(repositories.IsRepositoryInitializated("icons"));
            Assert.NotNull(repositories.GetResourceFromBundle<Sprite>("icons", "icon_gold"));
            Assert.NotNull(repositories.GetResourceFromBundle("icons", "icon_gold"));  // as a prefab
            Assert.Null(repositories.GetResourceFromBundle<Sprite>("icons", "icon_cat"));
            Assert.False(repositories.IsRepositoryInitializated("missing"));
            Assert.Contains("missing", error.ToString());
            Assert.True(repositories.UnloadRepository("icons"));
            Assert.False(repositories.IsRepositoryInitializated("icons"));
        }

        [Fact]
        public void GeneratorsAreScheduledInTheBackgroundOutsideQuietHoursAndCancelledOnReturn()
        {
            var api = ProjectContext.Instance.Container.Resolve<zaltanix.localpushnotification.LocalPushNotificationApi>();
            ProjectContext.Instance.Container.InjectGameObject(new GameObject("TestNotificationGenerator").AddComponent<zaltanix.game.Test.TestNotificationGenerator>().gameObject);
            PlayerLoop.SendToAll("OnApplicationPause", true);
            var tests = api.scheduled.Where(n => n.trackingType.StartsWith("TEST_")).ToList();
            Assert.Equal(new[] { "TITLE_0", "TITLE_1" }, tests.Select(n => n.title));
            Assert.All(api.scheduled, n => Assert.InRange(n.date.Hour, 8, 22));
            PlayerLoop.SendToAll("OnApplicationPause", false);
            Assert.Empty(api.scheduled);

            var night = new zaltanix.localpushnotification.PendingNotification("T", "S", "D", "X", new DateTime(2026, 1, 1, 3, 30, 0), -1, false);
            Assert.Equal(new DateTime(2026, 1, 1, 8, 30, 0), night.date);
            var late = new zaltanix.localpushnotification.PendingNotification("T", "S", "D", "X", new DateTime(2026, 1, 1, 23, 15, 0), -1, false);
            Assert.Equal(new DateTime(2026, 1, 2, 8, 15, 0), late.date);
        }
    }
}
