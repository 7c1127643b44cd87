/*
 * Tutorial action that gets the MainMenu from the owner's tutorial controller, turns off its
 * bottom UI, and finishes in the same frame.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Disables the bottom MainMenu UI")]
	public class DisableBottomMainMenuUI : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			MainMenu mainMenu = ownerReference.menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.DisableBottomUI();
			Finish();
		}
	}
}
