/*
 * The loading screen shown first. It mirrors scene 1's load progress in a progress bar, shows the
 * app version and plays the main theme. Unlock starts a coroutine that waits for the current
 * scene's boot tasks to finish and then enters scene 1's model and scene 2. OnOutAnimationFinish
 * hides both popups and unloads the kernel's initial scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.idlecats;
using zaltanix.kernel;
using Zaltanix.Messaging;
using TMPro;
using Zenject;

namespace zaltanix.game.ui
{
	public class SplashScreen : LoadingScreen
	{
		public Slider progressBar;
		public Button enterButton;
		public GameObject popupError;
		public TextMeshProUGUI popupErrorText;
		public TextMeshProUGUI downloadingText;
		public TextMeshProUGUI versionLabel;
		public LoginFailPopup loginFailPopup;
        public ForceUpdatePopup forceUpdatePopup;

		[Inject]
		private MusicSystem _musicSystem;
        [Inject]
        private GameSettings _gameSettings;

        private SceneModel _sceneModel;
		private float _lastProgress;
		private Coroutine _waitAndEnterCoroutine;

		[Inject]
		private void OnInject() {
            OnInAnimationStart ();
		}

		public override void OnInAnimationStart ()
		{
            base.OnInAnimationStart ();

            // Scene 1 is the scene whose progress Update tracks. Its progress starts at 0, with
            // the enter button and error popup hidden.
            _sceneModel = _kernel.settings.GetSceneById (1);
            enterButton.gameObject.SetActive (false);
            popupError.SetActive (false);
            _lastProgress = 0;

            versionLabel.text = "v" + _gameSettings.APP_VERSION;

            _musicSystem.PlayMainTheme();
        }

        public void OnOutAnimationFinish() {
            loginFailPopup.Hide();
            forceUpdatePopup.Hide();

            SceneModel initialSceneModel = _kernel.settings.GetSceneById(_kernel.settings.initialSceneId);
            SceneManager.UnloadSceneAsync(initialSceneModel.sceneName);
        }

		public void OnEnterButtonClick ()
		{
			_kernel.EnterScene (_sceneModel, null);
			_kernel.EnterScene (2);
		}

		protected override void RefreshProgressUI ()
		{
			progressBar.value = progress;
		}

		private void Update() {
			if (_sceneModel != null) {
				// Mathf.Max keeps the bar from moving backwards: with _lastProgress at 0.6 and a
				// reported 0.4, the bar stays at 0.6.
				_lastProgress = Mathf.Max (_sceneModel.loadProgress, _lastProgress);
                SetProgress(_lastProgress);
			}
		}

		/// <summary>
		/// A wait still pending from an earlier call is stopped before a new one starts, so at most
		/// one WaitAndEnter runs.
		/// </summary>
		public void Unlock(string text) {
			popupErrorText.text = text;
			if (_waitAndEnterCoroutine != null) {
				StopCoroutine (_waitAndEnterCoroutine);
				_waitAndEnterCoroutine = null;
			}
			_waitAndEnterCoroutine = StartCoroutine (WaitAndEnter ());
		}

		private IEnumerator WaitAndEnter() {
			SceneController sceneController = _kernel.currentScene.sceneController;
			var enterTasks = sceneController.enterTasks;
			// Checks bootCompleted once per frame and enters only after it turns true.
			while (!enterTasks.bootCompleted) {
				yield return null;
			}
			OnEnterButtonClick ();
		}

        public void ShowError(string text)
        {
            popupError.SetActive(true);
            popupErrorText.text = text;
        }
    }

}
