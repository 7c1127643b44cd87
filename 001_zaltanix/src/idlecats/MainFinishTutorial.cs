/*
 * Tutorial action that lifts every tutorial restriction in one step. It re-enables the main menu
 * UI, camera panning and zoom, and clears the select and input filters. It then hides the tutorial
 * dialog and the UI arrow widget and resumes the drones before finishing. It does not hide the
 * in-world arrows or the goal popup.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using zaltanix.idlecats;
using zaltanix.tutorial.actions;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Main finish tutorial")]
	public class MainFinishTutorial : FsmStateAction {
		
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();

			MainMenu mainMenu = ownerReference.menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.EnableUI();

			CameraMovementController cameraMovementController = ownerReference.gameController.mapController.cameraMovementController;
			cameraMovementController.OnEnableFromTutorial();
            CameraZoomController cameraZoomController = cameraMovementController.cameraZoom;
            cameraZoomController.EnableZoomFromTutorial();

			ownerReference.selectSystem.Unfilter();

			// Input filtering is cleared through the shared UnfilterInput helper on the base
			// controller's inputModule.
			zaltanix.input.FilteredInputModule filteredInputModule = ownerReference.inputModule;
			UnfilterInput.Unfilter(filteredInputModule);

			TutorialDialogMenu tutorialDialogMenu = ownerReference.menuProvider.GetMenuNow<TutorialDialogMenu>("TutorialDialogMenu");
			tutorialDialogMenu.Hide();

			UITutorialArrowWidget uiTutorialArrowWidget = ownerReference.menuProvider.GetMenuNow<UITutorialArrowWidget>("UITutorialArrowWidget");
			uiTutorialArrowWidget.Hide();

			ownerReference.droneSystem.ResumeDrones();

			Finish();
		}
	}
}
