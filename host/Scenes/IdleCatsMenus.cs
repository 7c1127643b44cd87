// The game scene's menus as the scene file would hold them: one GameObject per menu the game asks MenuProvider for by
// name, carrying the menu's class (its serialized widgets are blank placeholders), under a "Menus" root; the main
// menu's widget rows are as many as the static data's farms, sales and boosters.
using System;
using System.Linq;
using UnityEngine;
using zaltanix.idlecats;
using static Host.KernelScenes;

namespace Host
{
    public static class IdleCatsMenus
    {
        static readonly string[] Names =
        {
            "MainMenu", "TutorialDialogMenu", "TutorialGoalMenu", "UITutorialArrowWidget", "ChallengeNotificationMenu", "CropPopup",
            "ShippingDepotPopup", "SilosPopup", "ResearchPopup", "PremiumResearchPopup", "EvolutionPopup", "BuyFarmPopup", "PrestigePopup",
            "QuestPopup", "ChallengesPopup", "DailyRewardPopup", "WelcomeBackPopup", "MultiplyEarningsPopup", "BirdVideoPopup", "ShopPopup",
            "BoosterInventoryPopup", "SalePopup", "WaitPopup", "EvolutionLoadingScreen", "PrestigeLoadingScreen", "ArcaneLoadingScreen",
            "TimeMachineLoadingScreen", "ConfirmationPopup", "LabelPopup", "QuitPopup", "ReviewPopup", "SettingsPopup",
        };

        public static void Build(GameStaticModel data)
        {
            var root = new GameObject("Menus").transform;
            root.gameObject.AddComponent<MainMenuOnEnable>();
            int farms = data.farms.Count, silos = data.gameConfig.Values.SelectMany(c => c.max_silos).DefaultIfEmpty(1).Max();
            foreach (var name in Names)
            {
                var type = typeof(MainMenu).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (type == null) { Debug.LogWarning("Menu class " + name + " is missing"); continue; }
                var component = Child(root, name).gameObject.AddComponent(type);
                switch (component)
                {
                    case MainMenu main:
                        Rows(main, "plantBarWidgets", farms);
                        Rows(main, "tapBonusWidgets", farms);
                        Rows(main, "fullWarningWidgets", 2 * farms);
                        Rows(main, "saleButtonWidgets", data.sales.Count);
                        Rows(main, "boosterBonusWidgets", Enum.GetValues(typeof(BoosterStaticModel.eBoosterId)).Length);
                        break;
                    case SalePopup sale: // the Pro License, then the cards, then the boosters of the largest sale
                        Rows(sale, "cardSaleWidgets", data.salesInfo.Values.Select(i => (i.has_pro_license ? 1 : 0) + (i.card_ids?.Length ?? 0) + (i.boost_ids?.Length ?? 0)).DefaultIfEmpty(1).Max());
                        break;
                    case ChallengesPopup challenges: Rows(challenges.challengesScroller, "fruitWidgets", farms); break; // one a farm
                    case WelcomeBackPopup welcome: Rows(welcome, "siloCapacityIcons", silos); break;
                    case SilosPopup silosPopup: Rows(silosPopup, "siloCapacityIcons", silos); break;
                    case ResearchPopup research: Rows(research, "researchModeTabButtons", 2); break; // one level, as many as the money buys
                    case CropPopup crop: Rows(crop, "cropWidgets", data.farms.Values.Max(f => f.max_crops)); break;
                    case DailyRewardPopup daily: Rows(daily, "rewardWidgets", data.GetQuestGroup("DAILY_QUEST")?.quests.Length ?? 0); break;
                    case BoosterInventoryPopup boosters: Rows(boosters, "boosterItemWidgets", data.boosters.Count); break;
                    case EvolutionPopup evolution:
                        Rows(evolution, "pageIcons", data.farms.Values.Max(f => f.fruit_values.Length));
                        Struct(evolution, "previousFruitValue");
                        Struct(evolution, "currentFruitValue");
                        break;
                    case ShopPopup shop:
                        Rows(shop, "shopWidgets", data.inApps.Count);
                        Rows(shop, "boosterShopWidgets", data.inGames.Count);
                        Rows(shop, "tabButtons", 2); // the gem and seed packs, the boosters
                        break;
                }
            }
            foreach (var cell in root.GetComponentsInChildren<EnhancedUI.EnhancedScroller.IEnhancedScrollerCellView>(true)) CellPrefab((Component)cell);
            foreach (var tier in root.GetComponentsInChildren<ResearchTierCellView>(true)) // the count of researches still needed shows in its widget
                tier.researchRequiredLabel.transform.SetParent(tier.researchRequiredWidget.transform, false);
        }

        // A [Serializable] struct of a menu (the stand-in fills classes only): its references are placeholder children of a child named after it.
        static void Struct(Component menu, string field)
        {
            var info = menu.GetType().GetField(field);
            object value = info.GetValue(menu);
            var holder = Child(menu.transform, field);
            foreach (var f in info.FieldType.GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
                f.SetValue(value, Child(holder, f.Name).gameObject.AddComponent(f.FieldType));
            info.SetValue(menu, value);
        }

        // A scroller's cell prefab as its prefab file holds it: each null reference it serializes gets a placeholder child
        // named after the field (whose own references the stand-in fills), one level below the cell as for a menu's widgets.
        static void CellPrefab(Component cell)
        {
            for (var t = cell.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(cell) == null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
                    {
                        var child = Child(cell.transform, f.Name).gameObject;
                        f.SetValue(cell, f.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(f.FieldType));
                    }
        }

        // A row of widgets of a menu's array field: as many children carrying the element's component.
        static void Rows(Component menu, string field, int count)
        {
            var info = menu.GetType().GetField(field);
            var rows = Array.CreateInstance(info.FieldType.GetElementType(), count);
            for (int i = 0; i < count; i++)
                rows.SetValue(Child(menu.transform, field.TrimEnd('s') + i).gameObject.AddComponent(info.FieldType.GetElementType()), i);
            info.SetValue(menu, rows);
        }

        // The UI library's part (Doozy shows the main menu of the game scene once the game runs): the menu controller
        // shows MainMenu as its main menu on the first frame the GameController is enabled.
        public class MainMenuOnEnable : MonoBehaviour
        {
            void Update()
            {
                var game = FindObjectOfType<GameController>();
                if (game == null || !game.isEnabled) return;
                var container = Zenject.ProjectContext.Instance.Container;
                container.Resolve<zaltanix.ui.MenuController>().ShowMainMenu(container.Resolve<zaltanix.ui.MenuProvider>().GetMenuNow<MainMenu>("MainMenu"));
                Destroy(this);
            }
        }
    }
}
