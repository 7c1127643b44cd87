/*
 * Display-only widget for one sale item: each setter writes its value straight into its icon or
 * label, and Show and Hide just toggle the GameObject.
 */
using zaltanix.injection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace zaltanix.idlecats {
    public class SaleWidget : MonoBehaviour {
        public Image icon;

        public TextMeshProUGUI rarityLabel;

        public TextMeshProUGUI nameLabel;

        public TextMeshProUGUI descriptionLabel;

        public void SetIcon(Sprite newIcon) {
            icon.sprite = newIcon;
        }

        public void SetRarity(string rarity) {
            rarityLabel.text = rarity;
        }

        public void SetName(string name) {
            nameLabel.text = name;
        }

        public void SetDescription(string description) {
            descriptionLabel.text = description;
        }

        public void Show() {
            this.gameObject.SetActive(true);
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }
    }
}
