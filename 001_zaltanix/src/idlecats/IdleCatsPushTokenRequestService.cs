/*
 * Gets a push registration token from Google Cloud Messaging and sends it to the server. On
 * injection it subscribes to login events and to explicit token requests. At login it may register
 * again, based on two PlayerPrefs entries: the last token sent and the app version recorded at the
 * last request. A registration request records the current version, attaches result handlers and
 * calls register. A successful registration starts a coroutine that uploads the token with the
 * system language, then stores or clears the saved token depending on the server's reply.
 */
using System;
using System.Collections;
using Zaltanix.Kernel;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.game.remotepush;
using zaltanix.kernel;
using Prime31;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    public class IdleCatsPushTokenRequestService : MonoBehaviour
    {
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;
        [Inject]
        private CallFactory _callCreator;
        [Inject]
        private GameSettings _gameSettings;
        [Inject]
        private GameDynamicModel _gameDynamicModel;

        private string LAST_TOKEN_KEY = "last_token";
        private string LAST_TOKEN_VERSION = "last_token_version";

        [Inject]
        private void OnInject()
        {
            // Login goes through the version check; an explicit EventRequestToken goes straight to
            // registration.
            _messageBus.Subscribe<LoginOkEvent>(RequestIfChangedVersionRequestToken);
            _messageBus.Subscribe<EventRequestToken>(RequestPermission);
        }

        /// <summary>
        /// Registers again only when all three hold: no token is stored, the stored version differs
        /// from APP_VERSION, and tutorial_Main progress is exactly 100000.
        /// </summary>
        public void RequestIfChangedVersionRequestToken(Zaltanix.Messaging.IMessageBusEvent eventData)
        {
            Debug.Log("#push# Test if is neccesary claim token at login...");
            string lastToken = PlayerPrefs.GetString(LAST_TOKEN_KEY, string.Empty);
            // The default is the current version, so a device that never stored a version compares
            // equal and is skipped.
            var version = PlayerPrefs.GetFloat(LAST_TOKEN_VERSION, _gameSettings.APP_VERSION);

            // Example: stored token empty, stored version 1.2, APP_VERSION 1.3, tutorial at 100000
            // registers again; the same state with version 1.3 stored logs "not demanded".
            if (lastToken == string.Empty && version != _gameSettings.APP_VERSION && _gameDynamicModel.GetProgressLevel("tutorial_Main") == 100000)
            {
                Debug.Log("#push# Not token but already demanded, demanding again...");
                RequestPermission(new EventRequestToken());
            }
            else
            {
                Debug.Log("#push# Token not demanded");
            }
        }

        private IEnumerator SendTokenToServer(string token)
        {
            // The call finishes through its callbacks; the coroutine ends as soon as the call has
            // been started.
            var call = _callCreator.Create<CallUserUpdateToken>();
            call.language = Application.systemLanguage.ToString();
            call.token = token;

            call.Call((CallObject) =>
            {
                // Storing the token makes later login checks skip registration.
                PlayerPrefs.SetString(LAST_TOKEN_KEY, token);
            }, (CallObject) =>
            {
                // On failure the key is removed, so the next login check reads the token as empty.
                PlayerPrefs.DeleteKey(LAST_TOKEN_KEY);
            });

            yield break;
        }

        private void RequestPermission(Zaltanix.Messaging.IMessageBusEvent eventData)
        {
            Debug.Log("#push# Requesting token...");

            // The version is recorded before registration starts, so a later login on the same
            // version will not register again even if this attempt fails.
            PlayerPrefs.SetFloat(LAST_TOKEN_VERSION, _gameSettings.APP_VERSION);

            // Handlers are attached before register() is called because the result arrives through
            // these events; each call to this method attaches another pair.
            GoogleCloudMessagingManager.registrationSucceededEvent += (regId) =>
            {
                Debug.Log("TOKEN SENDTOKENTOSERVER");
                StartCoroutine(SendTokenToServer(regId));
                Debug.Log("TOKEN ------(" + regId + ")-------");
            };

            GoogleCloudMessagingManager.registrationFailedEvent += (regId) =>
            {
                Debug.Log("TOKEN FAIL");
            };

            Debug.Log("TOKEN PREREGISTER");
            GoogleCloudMessaging.register(_gameSettings.GOOGLE_SENDER_ID);
            Debug.Log("TOKEN POSTREGISTER");
        }
    }
}
