/*
 * Opens the challenges scroller with the popup and closes the popup as soon as any challenge is
 * claimed through the scroller's callback.
 */
using UnityEngine;

namespace zaltanix.idlecats
{
    public class ChallengesPopup : IdleCatsBasicPopup
    {
        public ChallengesScroller challengesScroller;

        public void OnInAnimationStart()
        {
            // The claim callback is set again on every opening, before the scroller is shown.
            challengesScroller.SetClaimCallback(OnClaimChallenge);
            challengesScroller.Show();
        }

        public void OnOutAnimationFinish()
        {
            challengesScroller.Hide();
        }

        private void OnClaimChallenge()
        {
            Hide();
        }
    }
}
