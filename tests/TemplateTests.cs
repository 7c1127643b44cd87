using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Zenject;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.game.ui;
using zaltanix.gameeditor;

namespace Tests
{
    // The template game (--game template) through its scene builders and typed commands, against the server stand-in.
    public class TemplateTests : TemplateFixture
    {
        readonly TemplateCommands commands = new TemplateCommands();

        // Runs typed commands, each followed by frames until the server stand-in has answered.
        void Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                commands.Run(line);
                Settle();
            }
        }

        static void Settle()
        {
            for (int i = 0; i < 40; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(5); }
        }

        static int Resource(string id) => Resolve<UserModel>("localplayer").resources[id].Value;

        [Fact]
        public void BootRegistersFillsTheWarehousesFromTheDataAndLinksTheSignIn()
        {
            var user = Resolve<UserModel>("localplayer");
            Assert.False(string.IsNullOrEmpty(user.id_user));
            Assert.True(Resolve<zaltanix.kernel.Kernel>().currentScene.sceneController.enterTasks.bootCompleted); // warehouses, controllers, stores
            Assert.Equal(1000, Resource("GOLD"));
            Assert.Single(Resolve<IWarehouse<Building>>());                              // the starter town hall
            Assert.Equal(new[] { "BASE", "EQUIP" }, Resolve<IWarehouse<Inventory>>().Select(i => i.Id).OrderBy(i => i));
            Assert.Equal(4, Resolve<IWarehouse<Item>>().Count());
            Assert.Equal("HERO", Resolve<IWarehouse<zaltanix.core.model.character.Character>>().Find("MAIN_PLAYER-" + user.id_user).TemplateId);
            Assert.Equal(2, Resolve<IWarehouse<ChestModel>>().Count());                       // a chest and a free chest
            Settle();
            Assert.Contains("social_network_data", File.ReadAllText(Games.UserFile(data)));                              // CallCheckLink failed, CallUpdateLink linked
        }
    
        [Fact]
        public void CityBuildingMenuCreatesLevelsUpCancelsFinishesCollectsAndBoostsThroughTheServer()
        {
            var menu = UnityEngine.Object.FindObjectOfType<CityBuildingMenu>();
            Run("tap cityBuildingButton");
            Assert.Equal("GOLD: 1000, WOOD: 500, GEMS: 50, time: 0", menu.resourcesLabel.text);
            Run("pick templateIdDropdown 1", "tap createButton", "select buildingsScroller 1");      // a sawmill: 100 gold, 30 s
            Assert.Equal("SUCCESS", menu.resultLabel.text);
            Assert.Equal(900, Resource("GOLD"));
            Run("wait 20", "select buildingsScroller 0", "tap collectResourcesButton", "select buildingsScroller 1", "wait 11");
            Assert.Contains("level: 0", menu.statsLabel.text);                                    // finished when its time is up (the server's clock kept the game's)
            Run("wait 600", "tap collectResourcesButton");                                         // ten minutes of 360 wood an hour
            int collected = int.Parse(menu.resultLabel.text.Split(": ")[1].Split(',')[0]), wood = Resource("WOOD");
            Assert.Equal(60, collected);
            Assert.Equal(500 + collected, wood);
            Run("tap boostProductionButton", "wait 60");                                          // 5 gems, for 300 s
            Assert.Equal(45, Resource("GEMS"));
            Assert.InRange(int.Parse(menu.timeLeftLabel.text.Split("BOOST TIME LEFT: ")[1].TrimEnd('s')), 237, 240);
            Run("pick templateIdDropdown 2", "tap createInstantlyButton");                        // a gold mine for 1+3+1 gems
            Assert.Equal(40, Resource("GEMS"));
            Assert.Equal(3, Resolve<BuildingSystem>().buildings.Count);
            Run("select buildingsScroller 0", "tap buildButton");                                 // the town hall to level 1: 300 gold, 200 wood
            Assert.Equal(new[] { 600, wood - 200 }, new[] { Resource("GOLD"), Resource("WOOD") });
            Run("tap cancelButton");                                                              // refunded
            Assert.Equal(new[] { 900, wood }, new[] { Resource("GOLD"), Resource("WOOD") });
            Run("tap buildButton", "tap finishBuildInstantlyButton");                            // 1 gem for the minute left
            Assert.Equal(39, Resource("GEMS"));
            Run("select buildingsScroller 0");
            Assert.Contains("level: 1", menu.statsLabel.text);
            Run("tap buildButton");                                                               // level 2 costs 800 gold: refused
            Assert.Equal("ERROR: " + ErrorCodes.BuildingsNoResources, menu.resultLabel.text);
            Run("tap buildInstantlyButton", "select buildingsScroller 0");                        // for 5+8+10 gems
            Assert.Equal(16, Resource("GEMS"));
            Assert.Contains("level: 2", menu.statsLabel.text);
            var record = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Games.UserFile(data)));
            Assert.Equal(Resource("GOLD"), (int)record["player"]["resources"]["GOLD"]);          // the server computed the same
            Assert.Equal(3, ((Newtonsoft.Json.Linq.JObject)record["dynamicData"]["buildings"]).Count);
        }
    
        [Fact]
        public void InventoryMenuMovesSwapsAndRemovesItemsThroughTheServerAndShowsItemInfo()
        {
            var menu = UnityEngine.Object.FindObjectOfType<InventoryMenu>();
            Run("tap inventoryButton");
            Assert.Equal(new[] { 8, 3 }, new[] { menu.inventoryWidget.slotWidgets.Count, menu.equipmentWidget.slotWidgets.Count });
            Run("drag inventory 0 equipment 0",                                                    // the sword to the weapon slot
                "drag inventory 2 equipment 1",                                                    // a potion is no shield: refused
                "drag inventory 1 inventory 3",                                                    // the shield within its inventory (a swap)
                "drag inventory 2 remove");                                                        // the potions go
            Assert.Equal("SWORD_1", menu.equipmentWidget.slotWidgets[0].itemWidget.item.Id);
            Assert.Null(menu.equipmentWidget.slotWidgets[1].itemWidget);
            Assert.Equal("SHIELD_1", menu.inventoryWidget.slotWidgets[3].itemWidget.item.Id);
            Assert.True(menu.inventoryWidget.slotWidgets.Take(3).All(w => w.itemWidget == null));
            var inventories = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Games.UserFile(data)))["dynamicData"];
            Assert.Equal("[{\"position\":2,\"itemId\":\"HELMET_1\"},{\"position\":0,\"itemId\":\"SWORD_1\"}]", inventories["inventories"]["EQUIP"]["slots"].ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal("[{\"position\":3,\"itemId\":\"SHIELD_1\"}]", inventories["inventories"]["BASE"]["slots"].ToString(Newtonsoft.Json.Formatting.None));
            Assert.Null(inventories["items"]["POTION_1"]);
            var console = System.Console.Out;
            var output = new StringWriter();
            System.Console.SetOut(output);
            Run("click inventory 7");                                                              // an empty slot
            System.Console.SetOut(console);
            Assert.Contains("no item in inventory 7", output.ToString());
            Assert.DoesNotContain("Exception", output.ToString());
            Run("click equipment 0");
            var info = menu.inventoryWidget.itemInfoWidget;
            Assert.Equal(new[] { "SWORD_1", "ITEM", "WEAPON, EQUIPPABLE", "ITEM_SWORD_DESCRIPTION" },
                new[] { info.nameLabel.text, info.typeLabel.text, info.categoriesLabel.text, info.descriptionLabel.text });
        }
    
        [Fact]
        public void LevelMenuListsPooledLevelsAndARowEntersTheLevelScene()
        {
            Run("tap levelsButton");
            var scroller = UnityEngine.Object.FindObjectOfType<LevelMenu>().scroller;
            Assert.Equal(new[] { "Level 0", "Level 1", "Level 2", "Level 3", "Level 4" }, scroller.activeCellViews.Select(v => ((LevelCellView)v).text.text));
            Run("select scroller 3");
            Assert.Equal("Level", Resolve<zaltanix.kernel.Kernel>().currentScene.sceneName);
            Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Level").isLoaded);
        }

        [Fact]
        public void InGameEditorEchoesPurchasesUnpaidInAppsAndInGamesAndShowsItsTestMenus()
        {
            Run("gui CoreServer", "gui Echo", "gui");
            Assert.Contains("echo success", GUILayout.drawn);
            Run("gui InApp", "gui + Skus", "gui template.gems.pack", "gui + InApps", "gui Gems pack(GEMS_PACK)", "gui + InGames", "gui Gold pack(GOLD_FOR_GEMS)", "gui");
            Assert.Contains("Native InApp canceled", GUILayout.drawn);                           // the store answers unpaid
            Assert.Contains("InApp canceled", GUILayout.drawn);
            Assert.Contains("InGame success", GUILayout.drawn);                                   // CallInGame: 10 gems for 500 gold
            Assert.Equal(new[] { 1500, 40 }, new[] { Resource("GOLD"), Resource("GEMS") });
            Run("gui TestUI", "gui Toggle", "gui + Collapsible");
            Assert.Contains("TemplateSceneController", GUILayout.drawn);
            Assert.Contains("ListPickerStr: Value1", GUILayout.drawn);
            Run("gui TestUI2");
            Assert.Equal("TestUI2", GameEditor.instance.currentMenu.name);

            string id = Resolve<UserModel>("localplayer").id_user;
            Run("gui Player", "gui + Resources");
            Assert.Contains("ID: " + id, GUILayout.drawn);
            Assert.Contains("GOLD 1500", GUILayout.drawn);
            Run("tap cityBuildingButton", "pick templateIdDropdown 1", "tap createButton");         // a sawmill of the first account
            Run("gui Register");                                                                  // a new account, the game restarts
            for (int i = 0; i < 10 && Resolve<UserModel>("localplayer").id_user == id; i++) Settle();
            Assert.NotEqual(id, Resolve<UserModel>("localplayer").id_user);
            Assert.Equal(2, Directory.GetFiles(Path.Combine(data, "server", "users")).Length);
            Assert.Equal(new[] { "MAIN_BUILDING" }, Resolve<IGameDynamicModel>("localplayer").Buildings);  // its own data only
            Run("gui Player", "type LocalUserId " + id, "gui Relogin");                           // back to the first account
            for (int i = 0; i < 10 && Resolve<UserModel>("localplayer").id_user != id; i++) Settle();
            Assert.Equal(id, Resolve<UserModel>("localplayer").id_user);
            Assert.Equal(2, Resolve<IWarehouse<Building>>().Count());

            Server.GameServer.Stop();                                                             // the server gone: the splash's login-fail popup
            Run("gui Player", "gui Relogin");
            var popup = UnityEngine.Object.FindObjectOfType<zaltanix.idlecats.LoginFailPopup>();
            Assert.True(popup.isVisible);
            Server.GameServer.Start(new System.Uri(address).Port, Path.Combine(data, "server"), Resources.path, TemplateGame.GameData);
            Run("call LoginFailPopup OnAcceptButtonClick");                                       // retries: the game restarts and logs in
            for (int i = 0; i < 10 && Resolve<IWarehouse<Building>>().Count() < 2; i++) Settle();
            Assert.False(popup.isVisible);
            Assert.Equal(2, Resolve<IWarehouse<Building>>().Count());
        }
    }
}
