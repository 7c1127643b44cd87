using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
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
        public void MenusAndPopupsShowHideAndGoBackInStackOrder()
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

            Input.PressKey(KeyCode.Escape); // the back button closes the top popup
            PlayerLoop.Step();
            Assert.False(info.isVisible || info.canvas.enabled);
            Assert.Same(confirm, controller.PeekTopPopup());
            confirm.HideNow();
            Assert.Null(controller.PeekTopPopup());
            Assert.Equal("in lose focus ", main.notes);

            Input.PressKey(KeyCode.Escape); // on the main menu it asks whether to quit
            PlayerLoop.Step();
            Assert.Contains(NativeBackButtonController.QUIT_BUTTON, NativeAlert.buttons);
            NativeAlert.Press(NativeBackButtonController.QUIT_BUTTON);
            Assert.True(Application.isQuitRequested);
        }

        [Fact]
        public void AFilteredInputModuleLetsOnlyTheAllowedObjectsClickThrough()
        {
            PlayerLoop.Reset();
            var events = new GameObject("EventSystem");
            var eventSystem = events.AddComponent<EventSystem>();
            var module = events.AddComponent<FilteredInputModule>();
            int allowedClicks = 0, otherClicks = 0, handled = 0, unhandled = 0;
            new GameObject("Allowed").AddComponent<Button>().onClick.AddListener(() => allowedClicks++);
            new GameObject("Other").AddComponent<Button>().onClick.AddListener(() => otherClicks++);
            module.clickableObject = "Allowed";
            module.onTouchHandled = () => handled++;
            module.onTouchUnhandled = () => unhandled++;
            void Tap(string name)
            {
                eventSystem.hits.Clear();
                eventSystem.hits.Add(GameObject.Find(name));
                Input.Tap(Vector2.zero);
                PlayerLoop.Step(2); // press, then release
            }

            Tap("Other");
            Tap("Allowed");
            Assert.Equal((1, 0, 1, 1), (allowedClicks, otherClicks, handled, unhandled));
            module.clickableWithoutCallbackObjects = new[] { "Other" };
            Tap("Other");
            Assert.Equal((1, 1, 1, 1), (allowedClicks, otherClicks, handled, unhandled));
            module.clickableObject = null; // no filter: every click passes, no callback
            module.clickableWithoutCallbackObjects = null;
            Tap("Other");
            Tap("Allowed");
            Assert.Equal((2, 2, 1, 1), (allowedClicks, otherClicks, handled, unhandled));
        }
    }
}
