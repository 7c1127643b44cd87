/*
 * Two UI arrow actions. ShowUITutorialArrow polls each frame for a GameObject by name. Once found,
 * it points the arrow widget at the object's RectTransform at the given angle. It gives up after
 * about three seconds without a match. HideUITutorialArrows hides the widget when the menu
 * provider returns one.
 */
using zaltanix.idlecats;
using zaltanix.ui;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Shows the tutorial game arrow")]
	public class ShowUITutorialArrow : FsmStateAction {
		public FsmString targetTransformName;
		public FsmFloat arrowAngle;

		private UITutorialArrowWidget _uiTutorialArrowWidget;

		private float _timeLeft;

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			this._uiTutorialArrowWidget = ownerReference.menuProvider.GetMenuNow<UITutorialArrowWidget>("UITutorialArrowWidget");
			// Timeout budget in seconds, reset on each entry and spent only on frames where the
			// target is not found.
			this._timeLeft = 3f;
		}

		public override void OnUpdate() {
			// With no widget or no target name there is nothing to point at, so the action ends at
			// once.
			if (this._uiTutorialArrowWidget == null || string.IsNullOrEmpty(this.targetTransformName.Value)) {
				this.Finish();
				return;
			}

			// GameObject.Find returns only active objects, so a target that is not active yet is
			// retried on the next frame.
			GameObject gameObject = GameObject.Find(this.targetTransformName.Value);
			if (gameObject != null) {
				RectTransform rec = gameObject.GetComponent<RectTransform>();
				this._uiTutorialArrowWidget.ShowArrow(rec, this.arrowAngle.Value);
				this.Finish();
			}
			else {
				// E.g. at 60 frames per second, about 180 frames without a match use up the 3
				// seconds, and the action finishes with no arrow shown.
				this._timeLeft -= Time.deltaTime;
				if (this._timeLeft <= 0) {
					this.Finish();
				}
			}
		}

		public override void OnExit() {
			// OnEnter fetches the widget again on the next entry.
			this._uiTutorialArrowWidget = null;
		}
	}

	[ActionCategory("Tutorial")]
	[Tooltip("Hides the tutorial game arrows")]
	public class HideUITutorialArrows : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();

			UITutorialArrowWidget uiTutorialArrowWidget = ownerReference.menuProvider.GetMenuNow<UITutorialArrowWidget>("UITutorialArrowWidget");
			// A null widget is skipped, so this action still finishes when the menu is
			// unavailable.
			if (uiTutorialArrowWidget != null) {
				uiTutorialArrowWidget.Hide();
			}

			Finish();
		}
	}
}
