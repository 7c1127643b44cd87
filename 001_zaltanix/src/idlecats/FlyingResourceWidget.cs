using System.Collections;
using UnityEngine;

namespace zaltanix.idlecats
{
    // Resources won (gems, gold, boosters) flying up from where they were won, then given back to the WidgetPool.
    public class FlyingResourceWidget : MonoBehaviour
    {
        public Vector3 flyOffset = new Vector3(0f, 300f, 0f);
        public float duration = 1f;
        public CanvasGroup canvasGroup;

        public void Init(Vector3 position)
        {
            transform.position = position;
            transform.localScale = Vector3.one;
            StopAllCoroutines();
            StartCoroutine(Fly(position, position + flyOffset));
        }

        // Landed: the main menu's label of the resource, held while it flew, shows the amount again.
        private void Land()
        {
            MainMenu mainMenu = FindObjectOfType<MainMenu>();
            if (mainMenu == null)
                return;
            if (name.StartsWith("FlyingGems"))
                mainMenu.UnlockGems();
            else if (name.StartsWith("FlyingGold"))
                mainMenu.UnlockMoney();
        }

        private IEnumerator Fly(Vector3 from, Vector3 to)
        {
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                transform.position = from + (to - from) * (time / duration);
                canvasGroup.alpha = 1f - time / duration;
                yield return null;
            }
            canvasGroup.alpha = 1f;
            Land();
            WidgetPool.instance.unloadObjectNow(gameObject, true);
        }
    }
}
