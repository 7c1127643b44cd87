/*
 * Tutorial action that starts a camera tween to targetPosition over tweenDuration through the
 * camera movement controller.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Disables the camera movement")]
	public class MoveCamera : FsmStateAction {
		public FsmVector3 targetPosition;
		public FsmFloat tweenDuration;

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			CameraMovementController cameraMovementController = ownerReference.gameController.mapController.cameraMovementController;
            cameraMovementController.MoveTween(targetPosition.Value, tweenDuration.Value, true);
			// Finish runs as soon as MoveTween returns; nothing here waits for the camera to
			// arrive.
			Finish();
		}
	}
}
