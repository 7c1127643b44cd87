using System;
using UnityEngine;

namespace zaltanix.idlecats
{
    // Warning of the main menu that a farm's crops (or vehicles) are full; a click opens the popup to enlarge them.
    public class FullWarningWidget : MonoBehaviour
    {
        public int typeIndex;

        private Action<FullWarningWidget> _clickCallback;

        public bool isShown { get; private set; }

        public void SetClickCallback(Action<FullWarningWidget> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void Show()
        {
            if (isShown)
            {
                return;
            }
            isShown = true;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (!isShown)
            {
                return;
            }
            ForceHide();
        }

        public void ForceHide()
        {
            isShown = false;
            gameObject.SetActive(false);
        }

        public void OnButtonClick()
        {
            if (_clickCallback != null)
            {
                _clickCallback(this);
            }
        }
    }
}
