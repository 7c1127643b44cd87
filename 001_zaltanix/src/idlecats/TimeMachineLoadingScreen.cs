/*
 * Full-screen loading popup that plays a time particle effect once it has finished animating in,
 * then hides itself 1.4 seconds later. Background clicks are ignored, and the back button asks
 * whether to quit.
 */
using zaltanix.ui;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace zaltanix.idlecats {
	public class TimeMachineLoadingScreen : PopupMenu {
		//inspector public variables ---------------------------------------------------------------
		public ParticleSystem timeParticle;

		public void OnInAnimationStart() {
			// The particles are kept stopped during the in animation.
			this.timeParticle.Stop();
		}

		public void OnInAnimationFinish() {
			this.timeParticle.DORestart(true);
			this.timeParticle.Play();
			this.StartCoroutine("WaitParticles");
		}

		private IEnumerator WaitParticles() {
			yield return new WaitForSeconds(1.4f);
			this.Hide();
		}

		public override void OnPopupBackgroundClick() {
			//do nothing here on purpose
		}

		public override void OnNativeBackButtonClick() {
			NativeBackButtonController.ShowQuitAlert();
		}
	}
}
