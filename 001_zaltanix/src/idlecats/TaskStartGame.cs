/*
 * Task that waits each frame until the scene at build index 2 is loaded, makes it the active
 * scene, enables the game controller, and then completes.
 */
using System.Collections;
using zaltanix.kernel;
using zaltanix.taskmanager;
using UnityEngine.SceneManagement;
using Zenject;

namespace zaltanix.idlecats {
	/// <summary>
	/// Loads the level scene
	/// </summary>
	public class TaskStartGame : Task {
		[Inject]
		private GameController _gameController;

		[Inject]
		private Kernel _kernel;

		#region protected

		private const int SCENE_BUILD_INDEX = 2;

		/// <inheritdoc/>
		protected override void DoStart() {
			StartCoroutine(WaitAndSetActiveScene());
		}

		private IEnumerator WaitAndSetActiveScene() {
			// The scene is matched by build index rather than name, so this depends on the scene
			// order in the build settings.
			while(!SceneManager.GetSceneByBuildIndex(SCENE_BUILD_INDEX).isLoaded) {
				yield return null;
			}

			Scene scene = SceneManager.GetSceneByBuildIndex(SCENE_BUILD_INDEX);
			SceneManager.SetActiveScene(scene);

			_gameController.Enable();

			Complete();
		}
		#endregion
	}
}
