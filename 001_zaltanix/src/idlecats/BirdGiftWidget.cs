/*
 * Shows a money gift as a short number plus unit, then hides itself three seconds later. SetMoney
 * must come before Show. Each Show restarts the timer, and Hide cancels any timer still pending.
 */
using System.Collections;
using Zaltanix.Core.Game.Utils;
using zaltanix.ui;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
	public class BirdGiftWidget : MonoBehaviour
	{
		public TextMeshProUGUI moneyLabel;
		public TextMeshProUGUI moneyUnitLabel;

		Coroutine _waitAndHideCoroutine;
		double _money;

		public void SetMoney(double newMoney)
		{
			_money = newMoney;
		}

		public void Show()
		{
			string moneyUnit;
			// ToShortUnit gives the number text as its return value and the unit text through the
			// out parameter, and they fill the two separate labels.
			string moneyStr = _money.ToShortUnit(out moneyUnit);

			moneyLabel.text = moneyStr;
			moneyUnitLabel.text = moneyUnit;

			gameObject.SetActive(true);

			// Stopping the old coroutine first means a second Show within three seconds restarts
			// the full delay instead of hiding on the earlier schedule.
			StopWaitAndHide();
			_waitAndHideCoroutine = StartCoroutine(WaitAndHide());
		}

		public void Hide()
		{
			gameObject.SetActive(false);
			StopWaitAndHide();
		}

		void StopWaitAndHide()
		{
			if (_waitAndHideCoroutine != null)
			{
				StopCoroutine(_waitAndHideCoroutine);
				_waitAndHideCoroutine = null;
			}
		}

		IEnumerator WaitAndHide()
		{
			yield return new WaitForSeconds(3f);
			Hide();
		}
	}
}
