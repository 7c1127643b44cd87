/*
 * Turns a booster bonus indicator on and off, and tracks in isShown whether it is currently shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.Utils;
using zaltanix.ui;

namespace zaltanix.idlecats
{
	public class BoosterBonusWidget : MonoBehaviour
	{
		public Image icon;
		public TextMeshProUGUI timeLeftLabel;
		public bool isShown { get; private set; }

		public void Show()
		{
			// A second Show while the widget is already shown returns early, so activation happens
			// once per show.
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

		/// <summary>
		/// Skips the isShown check, so the object is deactivated and the flag cleared even when the
		/// flag already says hidden.
		/// </summary>
		public void ForceHide()
		{
			isShown = false;
			gameObject.SetActive(false);
		}
	}
}
