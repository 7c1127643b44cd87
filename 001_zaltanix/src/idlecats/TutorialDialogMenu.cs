/*
 * Tutorial dialog with settable text and UI sounds, whose touch icon pulses in a loop while the
 * menu is shown.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats {
	public class TutorialDialogMenu : IdleCatsBasicMenu {
		//inspector public variables ---------------------------------------------------------------
		public TextMeshProUGUI dialogLabel;
		public RectTransform touchIconTransform;

		[Inject]
		private MusicSystem _musicSystem;

		//private internal variables ---------------------------------------------------------------
		private const float TWEEN_DURATION = 0.15f;
		private const float TWEEN_INTERVAL = 1f;
		private Sequence _sequence;

		public void OnInAnimationStart() {
			// Built once and reused: the icon scales down to 0.2 in 0.15 s, back to 1 in 0.15 s,
			// then pauses for 1 s, repeating forever, so each cycle lasts 1.3 s. Auto-kill is off
			// so the sequence survives between openings.
			if (_sequence == null) {
				this._sequence = DOTween.Sequence();
				this._sequence.Append(this.touchIconTransform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), TWEEN_DURATION).SetEase(Ease.InQuad));
				this._sequence.Append(this.touchIconTransform.DOScale(new Vector3(1f, 1f, 1f), TWEEN_DURATION).SetEase(Ease.OutQuad));
				this._sequence.AppendInterval(TWEEN_INTERVAL);
				this._sequence.Pause();
				this._sequence.SetAutoKill(false);
				this._sequence.SetLoops(-1);
			}
			this._sequence.Play();
		}

		public void SetText(string text) {
			this.dialogLabel.text = text;
		}

		public void PlaySound(string sound) {
			this._musicSystem.PlayUISound(sound, string.Empty);
		}
	}
}
