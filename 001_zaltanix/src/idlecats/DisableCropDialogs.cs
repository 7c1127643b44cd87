/*
 * Tutorial action that finds each active EmptyCropController in the scene and disables its dialog,
 * then finishes; if none are found it just finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Disables the empty crop dialogs")]
	public class DisableCropDialogs : FsmStateAction {
		public override void OnEnter() {
			EmptyCropController[] emptyCropControllers = GameObject.FindObjectsOfType<EmptyCropController>();
			foreach (EmptyCropController emptyCropController in emptyCropControllers) {
				emptyCropController.DisableDialog();
			}
			Finish();
		}
	}
}
