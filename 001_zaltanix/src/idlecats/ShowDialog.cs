/*
 * Tutorial action that shows the tutorial dialog menu. The text is looked up by dialogKey in the
 * TUTORIAL localization table. A sound is played, and the action finishes without waiting for the
 * player to close the dialog.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Shows character dialog")]
	public class ShowDialog : FsmStateAction {
		[Tooltip("Dialog localization tab")]
		public FsmString dialogKey;

		[Tooltip("Dialog sound")]
		public FsmString dialogSound;

		public override void Reset() {
			this.dialogKey = null;
			this.dialogSound = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			TutorialDialogMenu tutorialDialog = ownerReference.menuProvider.GetMenuNow<TutorialDialogMenu>("TutorialDialogMenu");
			// Default used when dialogSound holds an empty value.
			string dialogSoundName = "ui_tab_click";
			if (!string.IsNullOrEmpty(dialogSound.Value)) {
                dialogSoundName = dialogSound.Value;
			}
			// Text and sound are set before Show so the dialog appears with its content already in
			// place.
			tutorialDialog.SetText(Language.Get(this.dialogKey.Value, "TUTORIAL"));
			tutorialDialog.PlaySound(dialogSoundName);
			tutorialDialog.Show();
			Finish();
		}
	}
}
