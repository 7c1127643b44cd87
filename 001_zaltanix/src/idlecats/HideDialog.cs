/*
 * Tutorial action that gets the tutorial dialog menu from the owner's menu provider, hides it, and
 * finishes in the same frame.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Hides the dialog menu")]
	public class HideDialog : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			TutorialDialogMenu tutorialDialog = ownerReference.menuProvider.GetMenuNow<TutorialDialogMenu>("TutorialDialogMenu");
			tutorialDialog.Hide();
			Finish();
		}
	}
}
