using System;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Audio;
using Zenject;
using zaltanix.corebase;
using zaltanix.idlecats;
using zaltanix.localpushnotification;
using Object = UnityEngine.Object;

namespace Tests
{
    // Idle Cats' tutorials, dialogs, notifications, settings, achievements and ambience, played with the host's commands on
    // the host's scene builders (a fresh data folder each; a second start on the same folder is a restart).
    public class ExtrasTests : IdleCatsPlay
    {
        readonly StringWriter log = new StringWriter();

        public ExtrasTests() : base("extras") { Console.SetOut(log); }

        public override void Dispose() { Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); base.Dispose(); }

        [Fact]
        public void MainTutorialStepsFollowThePlayerAndResumeAfterARestart()
        {
            Play(() =>
            {
                Assert.Equal(Language.Get("MAIN_WELCOME", "TUTORIAL"), Menu<TutorialDialogMenu>().dialogLabel.text);
                Run("tap TutorialDialogMenu", "tap Farm0/Laboratory"); // a goal on the crop: the laboratory is filtered out
                Assert.False(Menu<ResearchPopup>().isVisible);
                for (int i = 0; i < 10; i++) Run("tap Farm0/Crop0");
                Assert.Equal(Language.Get("MAIN_BUILD_CROP", "TUTORIAL"), Menu<TutorialDialogMenu>().dialogLabel.text);
                Assert.Equal(1, Game.model.GetTutorialProgress("tutorial_Main"));
            }, tutorial: true);
            Play(() =>
            {
                Assert.True(Game.mainTutorial.isRunning);
                Assert.True(Menu<TutorialDialogMenu>().isVisible);
                Assert.Equal(Language.Get("MAIN_BUILD_CROP", "TUTORIAL"), Menu<TutorialDialogMenu>().dialogLabel.text);
            }, tutorial: true);
        }

        [Fact]
        public void EvolvePrestigeAndEndPrestigeTutorialsStartAtTheirMoments()
        {
            // A local save of an earlier session: main and discover tutorials done, the next fruit discovered, the money to
            // evolve (5000) and a lifetime's earnings worth 14 infinity seeds (the prestige tutorial asks 10).
            var save = SaveModel.CreateStarterSave();
            save.tutorialProgress["tutorial_Main"] = save.tutorialProgress["tutorial_Discover"] = zaltanix.tutorial.TutorialController.COMPLETED_PROGRESS_LEVEL;
            save.farms[0].fruitLevelDiscovered = 1;
            save.money = 6000;
            save.totalMoneyEarned = 200000;
            Games.WriteSave(data, save);
            Play(() =>
            {
                string Dialog() => Menu<TutorialDialogMenu>().dialogLabel.text;
                Assert.Equal(Language.Get("EVOLVE", "TUTORIAL"), Dialog());
                Run("tap TutorialDialogMenu", "tap plantBarWidget0/button", "call EvolutionPopup OnEvolveButtonClick", "wait 10");
                Assert.Equal(Language.Get("EVOLVE_DONE", "TUTORIAL"), Dialog());
                Run("tap TutorialDialogMenu", "wait 0.5");
                Assert.Equal(Language.Get("PRESTIGE", "TUTORIAL"), Dialog());
                Run("tap TutorialDialogMenu", "call MainMenu OnPrestigeButtonClick", "call PrestigePopup OnPrestigeButtonClick", "call ConfirmationPopup OnAcceptButtonClick", "wait 10");
                Assert.Equal(Language.Get("END_PRESTIGE", "TUTORIAL"), Dialog());
                Assert.True(Game.endPrestigeTutorial.isRunning);
            }, tutorial: true);
        }

        [Fact]
        public void AfterTheLastQuestTheChallengeIsShownCompletedAndClaimed()
        {
            Play(ToMainMenu);
            // The server's record once the last quest of the default group is claimed: none left in it.
            string file = Games.UserFile(data);
            var user = JObject.Parse(File.ReadAllText(file));
            user["dynamicData"]["questGroups"]["DEFAULT_QUEST"]["quests"] = new JArray();
            File.WriteAllText(file, user.ToString());
            Play(() =>
            {
                Until(() => Menu<SalePopup>().isVisible);
                Run("call SalePopup OnCloseButtonClick", "call MainMenu OnQuestButtonClick");
                Assert.True(Menu<ChallengesPopup>().isVisible);
                Run("call ChallengesPopup OnCloseButtonClick");
                var menus = ProjectContext.Instance.Container.Resolve<zaltanix.ui.MenuController>();
                for (int farm = 1; farm < Game.gameStaticModel.farms.Count; farm++) // the other farms bought (their price given)
                {
                    Game.model.AddMoney(Game.gameStaticModel.GetFarmByTypeIndex(farm).farm_price);
                    Run("call ReviewPopup OnLaterButtonClick", $"tap Farm{farm}/Laboratory", "call BuyFarmPopup OnBuyButtonClick"); // (the review asked once on the way)
                    Until(() => Game.isEnabled && Game.farmSystem.modelManager.models.Count == farm + 1 && menus.PeekTopPopup() == null);
                }
                Game.model.AddMoney(1e6); // on each farm the first crop field upgraded and a second one built (room for the 50 plants)
                for (int farm = 0; farm < Game.gameStaticModel.farms.Count; farm++)
                {
                    Run("call ReviewPopup OnLaterButtonClick", $"tap Farm{farm}/CropHut");
                    Run("call CropPopup/cropWidget0 OnButtonClick", "call CropPopup/cropWidget1 OnButtonClick", "call CropPopup OnCloseButtonClick");
                }
                Assert.Equal("CHALLENGE_1", Game.model.currentChallenge.Template.id);
                var farms = Game.farmSystem.modelManager.models;
                for (int farm = 0; farm < farms.Count; farm++) farms[farm].plants = 10 * farm + 5;
                Run("call MainMenu OnQuestButtonClick"); // a row a farm: its plants of the 50 asked
                Assert.Equal(new[] { "5/50", "15/50", "25/50", "35/50" }, Menu<ChallengesScroller>().fruitWidgets.Where(w => w.gameObject.activeSelf).Select(w => w.plantsLabel.text));
                Run("call ChallengesPopup OnCloseButtonClick");
                double seeds = Game.model.infinitySeeds;
                foreach (var farm in Game.farmSystem.modelManager.models) farm.plants = farm.maxPlants; // planted full (over the 50 asked)
                Run("wait 0.1");
                Assert.True(Menu<ChallengeNotificationMenu>().isVisible);
                Run("call MainMenu OnQuestButtonClick", "call ChallengesPopup/challengesScroller OnClaimButtonClick");
                Assert.Equal(seeds + 10, Game.model.infinitySeeds);
                Assert.False(Menu<ChallengesPopup>().isVisible);
            });
        }

        [Fact]
        public void PlantsAchievementReachesPlayGamesAndTheGooglePlayButtonShowsIt()
        {
            Play(() =>
            {
                ToMainMenu();
                Game.model.AddMoney(100); // the second crop's price
                Run("tap Farm0/CropHut", "call CropPopup/cropWidget1 OnButtonClick", "call CropPopup OnCloseButtonClick");
                for (int i = 0; i < 40 && Game.farmSystem.GetModel(0).plants < FarmSystem.achievement_farm_plants[0]; i++) Run("tap Farm0/Crop0", "wait 0.2");
                Assert.Equal(100, Social.progress["ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_1"]);
                Run("call MainMenu OnGooglePlayButtonClick");
                Assert.True(PlayerPrefsX.GetBool("HasBeenAuthenticated"));
            });
        }

        [Fact]
        public void ForceUpdateReviewOnceAndQuitByTheBackButton()
        {
            Directory.CreateDirectory(Path.Combine(data, "server"));
            File.WriteAllText(Path.Combine(data, "server", "settings.json"), "{\"min_client_version\": 2}");
            Play(() => Assert.True(Menu<ForceUpdatePopup>().isVisible));
            File.Delete(Path.Combine(data, "server", "settings.json"));
            Play(() =>
            {
                ToMainMenu();
                Game.model.AddMoney(Game.gameStaticModel.GetGameConfig().app_review_total_money);
                Run("call MainMenu OnSettingsButtonClick", "wait 0.1");
                Assert.True(Menu<ReviewPopup>().isVisible);
                Run("call ReviewPopup OnLaterButtonClick", "call SettingsPopup OnCloseButtonClick", "call MainMenu OnSettingsButtonClick", "wait 0.1");
                Assert.False(Menu<ReviewPopup>().isVisible);
                Run("call SettingsPopup OnCloseButtonClick");
                Run("back");
                Assert.True(Menu<QuitPopup>().isVisible);
                Run("call QuitPopup OnAcceptButtonClick");
                Assert.True(Application.isQuitRequested);
            });
        }

        [Fact]
        public void PushTokenAfterLoginAndNotificationsInTheBackground()
        {
            Play(() =>
            {
                Run("wait 1", "pause");
                var notifications = Object.FindObjectOfType<LocalPushNotificationApi>().scheduled;
                Assert.Contains(notifications, n => n.trackingType == "DAILY_REWARD");
                Assert.Contains(notifications, n => n.trackingType == "SILOS");
                Run("resume");
                Assert.Empty(notifications);
            });
            Assert.NotEmpty((string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Games.UserFile(data)))["token"]);
        }

        [Fact]
        public void SoundMutedInTheSettingsStaysMutedAfterARestart()
        {
            Play(() => Run("call MainMenu OnSettingsButtonClick", "call SettingsPopup OnSoundButtonClick"));
            int start = log.ToString().Length;
            Play(() =>
            {
                string Played() => log.ToString().Substring(start);
                Assert.True(ProjectContext.Instance.Container.Resolve<AudioSystem>().IsMute(AudioSystem.ECategory.UI));
                Assert.DoesNotContain("#Audio# Play", Played());
                Run("call MainMenu OnSettingsButtonClick", "call SettingsPopup OnSoundButtonClick", "wait 0.1");
                Assert.Contains("#Audio# Play " + MusicSystem.GAME_THEME + " ", Played());
            });
        }

        [Fact]
        public void CarsPlanesPassengersAndWorkersRunForMinutesWithoutErrors()
        {
            Play(() =>
            {
                ToMainMenu();
                var seen = new System.Collections.Generic.HashSet<Type>();
                for (int i = 0; i < 600; i++)
                {
                    if (i % 20 == 0) Run("tap Farm0/Crop0");
                    PlayerLoop.Step();
                    foreach (var type in new[] { typeof(CarClientView), typeof(NewClientView), typeof(CarAirportView), typeof(NewPlaneController), typeof(zaltanix.idlecats.CharacterController) })
                        if (Object.FindObjectsOfType(type).Length > 0) seen.Add(type);
                }
                Assert.Equal(5, seen.Count);
                Run("wait 300");
                Assert.True(Game.isEnabled);
            });
            Assert.DoesNotContain("[Exception]", log.ToString());
        }
    }
}
