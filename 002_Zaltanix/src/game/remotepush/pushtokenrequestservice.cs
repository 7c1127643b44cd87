/*
 * A Unity component that, once injected, listens on the message bus for successful logins and
 * explicit token requests. A request stores the app version, attaches Google Cloud Messaging
 * result handlers and starts registration. A received registration id is sent to the server in a
 * user update call along with the system language. On server success the token is saved in
 * PlayerPrefs; on failure it is deleted.
 */
using System.Collections;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Prime31;
using UnityEngine;
using Zenject;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.kernel;
using zaltanix.corebase;

namespace zaltanix.game.remotepush {
	public class PushTokenRRequestService : MonoBehaviour {

		[Inject]
		IMessageBusGlobalSubscriber _messageBus;
		[Inject]
		CallFactory _callCreator;
		[Inject]
		GameSettings _gameSettings;

		/// <summary>
		/// These are the PlayerPrefs keys for the last token the server accepted and the app
		/// version at the last request.
		/// </summary>
		private string LAST_TOKEN_KEY = "last_token";
		private string LAST_TOKEN_VERSION = "last_token_version";

		public PushTokenRRequestService ()
		{
		}

		[Inject]
		void OnInject() {
			_messageBus.Subscribe<LoginOkEvent>(RequestIfChangedVersionRequestToken);
			_messageBus.Subscribe<EventRequestToken> (RequestPermission);
		}

		public void RequestIfChangedVersionRequestToken(IMessageBusEvent eventData) {
			Debug.Log ("#push# Test if is neccesary claim token at login...");
			var lastToken = PlayerPrefs.GetString (LAST_TOKEN_KEY, string.Empty);
			// The default is the current version, so when nothing is stored the comparison below
			// is equal and no request is made.
			var lastVersion = PlayerPrefs.GetFloat (LAST_TOKEN_VERSION, _gameSettings.APP_VERSION);
			// A new request is made only when no token is saved and the stored version differs.
			// For example, no token with stored 1.2 and app 1.3 triggers one.
			if (lastToken == string.Empty && lastVersion != _gameSettings.APP_VERSION) {
				Debug.Log ("#push# Not token but already demanded, demanding again...");
				this.RequestPermission (new EventRequestToken ());
			} else {
				Debug.Log ("#push# Token not demanded");
			}
		}

		/// <summary>
		/// The whole body runs in the coroutine's first step. The outcome arrives only through the
		/// two callbacks.
		/// </summary>
		IEnumerator SendTokenToServer(string token){

			var ctC = _callCreator.Create<CallUserUpdateToken>();
			ctC.language = Application.systemLanguage .ToString();
			ctC.token = token;
			ctC.Call(
				CallObject => {
					PlayerPrefs.SetString(LAST_TOKEN_KEY, token);
				},
				CallObject => {
					PlayerPrefs.DeleteKey(LAST_TOKEN_KEY);
				}
			);

			yield break;
		}

		void RequestPermission(IMessageBusEvent eventData) {
			Debug.Log ("#push# Requesting token...");
			// The version is saved before registration, so a later login under the same version
			// does not request again even if no token arrives.
			PlayerPrefs.SetFloat (LAST_TOKEN_VERSION, _gameSettings.APP_VERSION);
			// The handlers are attached before register is called, so they are in place when
			// registration starts.
			GoogleCloudMessagingManager.registrationSucceededEvent += (regId) => {
				Debug.Log("TOKEN SENDTOKENTOSERVER");
				StartCoroutine(SendTokenToServer(regId));
				Debug.Log("TOKEN ------(received)-------");
			};

			// A failure is only logged. Nothing is cleared, and the version stored above stays.
			GoogleCloudMessagingManager.registrationFailedEvent += (regId) => {
				Debug.Log("TOKEN FAIL");
			};
			Debug.Log ("TOKEN PREREGISTER");
			GoogleCloudMessaging.register (_gameSettings.GOOGLE_SENDER_ID);
			Debug.Log ("TOKEN POSTREGISTER");
		}

	}

	public class EventRequestToken : IMessageBusEvent {
		public EventRequestToken () {
			
		}
	}
}
