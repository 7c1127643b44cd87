/*
 * Tutorial action that is the mirror of DisableCameraMovement: it calls the tutorial enable hooks
 * on the map's camera movement controller and then on its zoom controller, and finishes in the
 * same frame.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Enables the camera movement")]
	public class EnableCameraMovement : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			CameraMovementController cameraMovementController = ownerReference.gameController.mapController.cameraMovementController;
            cameraMovementController.OnEnableFromTutorial();
            CameraZoomController cameraZoomController = cameraMovementController.cameraZoom;
            cameraZoomController.EnableZoomFromTutorial();
			Finish();
		}
	}
}
