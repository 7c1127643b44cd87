/*
 * Tutorial action that reaches the map's camera movement controller through the owner's tutorial
 * controller and calls its tutorial disable hook, then the disable hook of the zoom controller it
 * holds, and finishes at once.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Disables the camera movement")]
	public class DisableCameraMovement : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			CameraMovementController cameraMovementController = ownerReference.gameController.mapController.cameraMovementController;
            cameraMovementController.OnDisableFromTutorial();
            // Zoom is a separate controller held by the movement controller, so it has its own
            // disable call.
            CameraZoomController cameraZoomController = cameraMovementController.cameraZoom;
            cameraZoomController.DisableZoomFromTutorial();
			Finish();
		}
	}
}
