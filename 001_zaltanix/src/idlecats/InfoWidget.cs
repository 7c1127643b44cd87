using DG.Tweening;
using TMPro;
using UnityEngine;

namespace zaltanix.idlecats
{
    // A bubble of information shown over a popup: it fades in and out.
    public class InfoWidget : MonoBehaviour
    {
        public const float FADE_DURATION = 0.2f;

        public TextMeshProUGUI label;
        public CanvasGroup canvasGroup;

        public bool isShown { get; private set; }

        public void Show()
        {
            isShown = true;
            gameObject.SetActive(true);
            canvasGroup.DOKill();
            canvasGroup.DOFade(1f, FADE_DURATION);
        }

        public void Hide()
        {
            if (!isShown)
            {
                return;
            }
            isShown = false;
            canvasGroup.DOKill();
            canvasGroup.DOFade(0f, FADE_DURATION).OnComplete(HideNow);
        }

        public void HideNow()
        {
            isShown = false;
            canvasGroup.DOKill();
            canvasGroup.alpha = 0f;
            gameObject.SetActive(false);
        }
    }
}
