/*
 * Finishes the login stage of the splash screen: on start it unlocks the screen with the local
 * user id and completes. A LoginErrorEvent subscription made at injection and removed in OnDestroy
 * turns login failures into popups or an error message. Connection errors offer a restart, an
 * outdated client triggers ForceUpdate, maintenance calls EnableMaintenance, and any other code is
 * shown raw.
 */
namespace zaltanix.game {

    using zaltanix.corebase;
    using zaltanix.game.ui;
    using UnityEngine;
    using Zenject;
    using zaltanix.kernel;
    using Zaltanix.Messaging;
    using Zaltanix.Kernel;
    using System;
    using Language = global::Language;
    using IMessageBus = Zaltanix.Messaging.IMessageBus;
    using Zaltanix.Core.Game.Utils;

    public class TaskRefreshSplashScreen : zaltanix.taskmanager.Task {

        public SplashScreen splashScreen;
        [Inject] IGameStaticModel _gameData;
        [Inject] IMessageBusGlobalSubscriber _messageBus;
        [Inject] GameSettings _gameSettings;
        [Inject] RestartManager _restartManager;

		[Inject]
		private void OnInject ()
		{
            ((IMessageBus)_messageBus).Subscribe<LoginErrorEvent>(OnLoginError);
		}

        void OnDestroy() {
            ((IMessageBus)_messageBus).UnSubscribe<LoginErrorEvent>(OnLoginError);
        }

        protected override void DoStart () {
            splashScreen.Unlock("LOGIN OK\nid user = " + _gameData.LocalUserId);
            Complete();
        }

        public void OnLoginError(IMessageBusEvent busEvent) {
            // The cast relies on this handler being subscribed only for LoginErrorEvent.
            LoginErrorEvent loginErrorEvent = (LoginErrorEvent)busEvent;
            
            if (loginErrorEvent.errorCode == ErrorCodes.ConnectionError) {
                splashScreen.loginFailPopup.SetDescriptionText(Language.Get("UI_LOGIN_FAIL_POPUP_DESCRIPTION", "UI"));
                splashScreen.loginFailPopup.SetAcceptButtonCallback(() => {
                    _restartManager.Restart();
                });
                splashScreen.loginFailPopup.Show();
            }
            else if (loginErrorEvent.errorCode == ErrorCodes.ClientVersionRequireUpdate) {
                ForceUpdate();
            }
            else if (loginErrorEvent.errorCode == ErrorCodes.ServerUnderMaintenance) {
                EnableMaintenance();
            }
            else {
                splashScreen.ShowError("LOGIN ERROR\nResult = " + loginErrorEvent.result +
                                       "\nError code = " + loginErrorEvent.errorCode);
            }
        }

        /// <summary>
        /// Virtual so subclasses can replace the default popup.
        /// </summary>
        protected virtual void ForceUpdate() {
            splashScreen.forceUpdatePopup.Show();
        }

        /// <summary>
        /// Empty hook; maintenance has no effect here unless a subclass overrides it.
        /// </summary>
        protected virtual void EnableMaintenance() {

        }

        private void OnForceUpdateAlertClick(string text) {
            NativeAlert.ClearAlertCallback(OnForceUpdateAlertClick);
            Application.OpenURL(_gameSettings.URL_GOOGLE_PLAY);
        }
    }
}
