/*
 * Toggles an optional dialog object and does nothing when none is assigned; it switches the dialog
 * back on whenever this component is disabled.
 */
using Zaltanix.Frameworks.MVC;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
	public class EmptyCropController : MonoBehaviour
	{
        public GameObject dialogObject;

        public void EnableDialog()
        {
            if (dialogObject != null)
            {
                dialogObject.SetActive(true);
            }
        }

        public void DisableDialog()
        {
            if (dialogObject != null)
            {
                dialogObject.SetActive(false);
            }
        }

        void OnDisable()
        {
            EnableDialog();
        }
    }
}
