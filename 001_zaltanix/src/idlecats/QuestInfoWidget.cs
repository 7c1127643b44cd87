/*
 * Shows a text message in a menu and hides it after three seconds; a new message cancels the
 * pending hide, so the timer restarts.
 */
using System.Collections;
using Zaltanix.Core.Game.Utils;
using TMPro;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class QuestInfoWidget : IdleCatsBasicMenu
    {
        public TextMeshProUGUI label;


        private Coroutine _waitAndHideCoroutine;

        public void ShowInfo(string text)
        {
            label.text = text;

            if (_waitAndHideCoroutine != null)
            {
                StopCoroutine(_waitAndHideCoroutine);
                _waitAndHideCoroutine = null;
            }

            Show();

            // Coroutines can run only on an active object, so if Show left the widget inactive in
            // the hierarchy it is hidden at once.
            if (gameObject.activeInHierarchy)
            {
                _waitAndHideCoroutine = StartCoroutine(WaitAndHide());
            }
            else
            {
                Hide();
            }
        }

        private IEnumerator WaitAndHide()
        {
            yield return new WaitForSeconds(3f);
            Hide();
        }
    }
}
