/*
 * Tutorial action that gets the MainMenu from the owner's tutorial controller, turns off its top
 * UI, and finishes at once.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Disables the top MainMenu UI")]
	public class DisableTopMainMenuUI : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			MainMenu mainMenu = ownerReference.menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.DisableTopUI();
			Finish();
		}
	}
}
