/*
 * Full-screen popup shown around a prestige reset that shows the seed total and the seeds just
 * earned. On opening it hides its UI group and plays the "Show" animation. ShowUiCanvasGroup then
 * fades the UI in over one second with a DOTween fade, and PlayMoneyParticles starts the optional
 * particle effect. Background clicks do nothing, and the native back button opens the quit alert.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using zaltanix.corebase.user;
using zaltanix.ui;

namespace zaltanix.idlecats
{
    public class PrestigeLoadingScreen : PopupMenu
    {
        //PROPERTIES
        public CanvasGroup uiCanvasGroup;
        public TextMeshProUGUI totalSeedsLabel;
        public TextMeshProUGUI seedsEarnedLabel;

        //ANIMATION
        [SerializeField]
        [Header("Animation")]
        private Animator _animator;

        [SerializeField]
        private ParticleSystem _moneyParticles;

        //CONSTRUCTOR
        public PrestigeLoadingScreen() : base()
        {
        }

        //PUBLIC METHODS
        public void SetTotalSeeds(double totalSeeds)
        {
            totalSeedsLabel.text = totalSeeds.ToDotSeparated("N0");
        }

        public void SetSeedsEarned(double seedsEarned)
        {
            seedsEarnedLabel.text = "+" + seedsEarned.ToDotSeparated("N0");
            
        }

        public void OnInAnimationStart()
        {
            // The UI starts fully transparent so ShowUiCanvasGroup can fade it in.
            uiCanvasGroup.alpha = 0;
            _animator.Play("Show");
        }

        public void ShowUiCanvasGroup()
        {
            // Fades to full opacity over 1 second.
            uiCanvasGroup.DOFade(1, 1);
        }

        public override void OnPopupBackgroundClick()
        {
            //block popup background click
        }

        public override void OnNativeBackButtonClick()
        {
            // The back button opens the quit alert and does not close this screen.
            NativeBackButtonController.ShowQuitAlert();
        }
        

        public void PlayMoneyParticles()
        {
            // The particle system is optional, so an unassigned one is skipped.
            if (_moneyParticles == null)
                return;

            _moneyParticles.Play();
        }

    }
}
