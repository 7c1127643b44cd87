/*
 * Base menu that handles the device back button: it returns to the menu named in backToMenu, or
 * asks to quit when no name is set.
 */
using System;
using Zaltanix.Messaging;
using zaltanix.ui;
using zaltanix.ui.events;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class IdleCatsBasicMenu : BasicMenu
    {

        #region Serialized Fields
        public string backToMenu = string.Empty;
        public string closeSound = default;
        #endregion
        
        #region Resolved dependencies
        [Inject] protected MenuProvider _menuProvider = default;
        [Inject] private IMessageBus _messageBus = default;
        #endregion

        #region Event Handlers
        /// <summary>
        /// The provider fetches the named menu and the callback shows it as the main menu. An empty
        /// name instead raises a quit-dialog event on the message bus.
        /// </summary>
        public override void OnNativeBackButtonClick() {
            if (!String.IsNullOrEmpty(backToMenu))
                _menuProvider.GetMenu<IdleCatsBasicMenu>(backToMenu, menu => _menuController.ShowMainMenu(menu)
                );
            else
                QuitGameAlert();
        }
        #endregion

        #region Private Methods
        private void QuitGameAlert()
        {
            _messageBus.Notify<EventShowQuitDialog>(new EventShowQuitDialog());
        }
        #endregion
        
        #region Public methods
        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
        }

        #endregion

    }
}
