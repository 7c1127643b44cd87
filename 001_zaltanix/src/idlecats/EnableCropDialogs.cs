/*
 * Tutorial action that finds each active EmptyCropController in the scene and enables its dialog,
 * then finishes; with none found it just finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Enables the empty crop dialogs")]
	public class EnableCropDialogs : FsmStateAction {
		public override void OnEnter() {
			EmptyCropController[] emptyCropControllers = GameObject.FindObjectsOfType<EmptyCropController>();
			foreach (EmptyCropController emptyCropController in emptyCropControllers) {
				emptyCropController.EnableDialog();
			}
			Finish();
		}
	}
}
