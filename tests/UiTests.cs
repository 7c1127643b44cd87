using UnityEngine;
using Zenject;
using zaltanix.input;
using zaltanix.ui;
using Xunit;

namespace Tests
{
    public class UiTests
    {
        // A menu that notes its in/out animation hooks and its focus.
        class NotingMenu : BasicMenu
        {
            public string notes = "";
            public void OnInAnimationStart() => notes += "in ";
            public void OnOutAnimationStart() => notes += "out ";
            public override void GetFocus() => notes += "focus ";
            public override void LoseFocus() => notes += "lose ";
        }

        [Fact]
        public void MenusAndPopupsShowAndHideInStackOrderAndTheMainMenuRegainsFocus()
        {
            PlayerLoop.Reset();
            var ui = new GameObject("UI");
            var controller = ui.AddComponent<MenuController>();
            var provider = ui.AddComponent<MenuProvider>();
            ui.AddComponent<NativeBackButtonController>();
            var container = new DiContainer();
            container.Bind<MenuController>().FromInstance(controller);
            container.Bind<MenuProvider>().FromInstance(provider);
            container.Bind<FilteredInputModule>().FromInstance(ui.AddComponent<FilteredInputModule>());
            var main = new GameObject("MainMenu").AddComponent<NotingMenu>(); // a scene's menu
            main.transform.SetParent(ui.transform);
            provider.settings = ScriptableObject.CreateInstance<UISettings>();
            provider.settings.menus = new[] { new MenuModel { menuName = "ConfirmPopup", prefabPath = "Menus/Confirm" } };
            Resources.RegisterPrefab("Menus/Confirm", go => go.AddComponent<PopupMenu>());
            Resources.RegisterPrefab("InfoPopup", go => go.AddComponent<PopupMenu>());
            controller.initialMenu = "MainMenu";
            container.InjectGameObject(ui);
            PlayerLoop.Step();
            Assert.Same(main, controller.mainMenu);
            Assert.True(main.isVisible && main.canvas.enabled);
            Assert.Null(controller.PeekTopPopup());

            var confirm = provider.GetMenuNow<PopupMenu>("ConfirmPopup"); // made from the prefabs, once
            var info = provider.GetMenuNow<PopupMenu>("InfoPopup");
            Assert.Same(confirm, provider.GetMenuNow<PopupMenu>("ConfirmPopup"));
            Assert.False(confirm.isVisible || confirm.canvas.enabled);
            confirm.Show();
            info.Show();
            Assert.Same(info, controller.PeekTopPopup());
            Assert.Equal("in lose ", main.notes);

            info.Hide();
            Assert.False(info.isVisible || info.canvas.enabled);
            Assert.Same(confirm, controller.PeekTopPopup());
            confirm.HideNow();
            Assert.Null(controller.PeekTopPopup());
            Assert.Equal("in lose focus ", main.notes);
        }
    }
}
