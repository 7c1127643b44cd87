/*
 * Tap bonus display whose Show and Hide act only on a change of the isShown flag. ForceHide
 * deactivates and clears the flag whatever its current value, which brings the flag and the
 * GameObject back in line.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace zaltanix.idlecats {
    public class TapBonusWidget : MonoBehaviour {
        public Image icon;

        public TextMeshProUGUI tapBonusLabel;

        public Slider resistanceBar;

        public Image fillBar;

        public bool isShown { get; private set; }

        public void Show() {
            if (isShown) {
                return;
            }
            isShown = true;
            this.gameObject.SetActive(true);
        }

        public void Hide() {
            if (!isShown) {
                return;
            }
            ForceHide();
        }

        public void ForceHide() {
            isShown = false;
            this.gameObject.SetActive(false);
        }
    }
}
