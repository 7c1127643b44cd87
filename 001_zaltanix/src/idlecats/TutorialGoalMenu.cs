/*
 * Tutorial goal panel whose title and description are set by callers; opening it runs no extra
 * setup.
 */
using TMPro;

namespace zaltanix.idlecats {
	public class TutorialGoalMenu : IdleCatsBasicMenu {
		//inspector public variables ---------------------------------------------------------------
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI descriptionLabel;

		public void OnInAnimationStart() {
		}

		public void SetTitle(string text) {
			this.titleLabel.text = text;
		}

		public void SetDescription(string text) {
			this.descriptionLabel.text = text;
		}
	}
}
