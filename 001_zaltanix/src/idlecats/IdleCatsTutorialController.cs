/*
 * Tutorial controller whose collaborators arrive by Zenject injection and are hidden from the
 * Inspector. The tutorial actions reach menus, camera, select, farm and drone systems through
 * these public fields. Progress is kept in the game model under this controller's progressId.
 */
using Zaltanix.Kernel;
using zaltanix.tutorial;
using zaltanix.ui;
using Zenject;
using UnityEngine;

namespace zaltanix.idlecats {
	public class IdleCatsTutorialController : TutorialController {

		[Inject]
		[HideInInspector]
		public MenuProvider menuProvider;

		[Inject]
		[HideInInspector]
		public MenuController menuController;

		[Inject]
		[HideInInspector]
		public GameController gameController;

		[Inject]
		[HideInInspector]
		public SelectSystem selectSystem;

		[Inject]
		[HideInInspector]
		public FarmSystem farmSystem;

		[Inject]
		[HideInInspector]
		public DroneSystem droneSystem;

		[Inject]
		[HideInInspector]
		public IMessageBusGlobalSubscriber messageBus;

		/// <summary>
		/// Gets the current progress of the tutorial
		/// </summary>
		/// <returns>The progress.</returns>
		public override int GetProgress() {
			GameModel gameModel = this.gameController.model;
			int value = gameModel.GetTutorialProgress(this.progressId);
			return value;
		}

		/// <summary>
		/// Sets the progress.
		/// </summary>
		/// <param name="progressLevel">Progress level.</param>
		public override bool SetProgress(int progressLevel) {
			GameModel gameModel = this.gameController.model;
			int currentProgress = gameModel.GetTutorialProgress(this.progressId);
			// Progress 100000 is terminal: once it is stored, SetProgress never writes again and
			// always returns false.
			if (currentProgress != 100000) {
				// Progress only moves forward, except that 100000 is always accepted; e.g. stored
				// 3: a request of 2 or 3 returns false, while 5 or 100000 is stored and returns
				// true.
				if (currentProgress < progressLevel || progressLevel == 100000) {
					gameModel.SetTutorialProgress(this.progressId, progressLevel);
					return true;
				}
			}
			return false;
		}
	}
}
