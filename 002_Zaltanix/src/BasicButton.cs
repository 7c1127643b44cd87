using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace zaltanix
{
	// BasicButton.cs
	// A button of the UI with its icon and label: a click on its Button calls the success callback.
	[RequireComponent(typeof(Button))]
	public class BasicButton : MonoBehaviour
	{
		public Image icon;
		public TextMeshProUGUI label;

		private Action _successCallback;

		protected virtual void Awake()
		{
			GetComponent<Button>().onClick.AddListener(OnSuccess);
		}

		public void SetSuccessCallback(Action successCallback)
		{
			_successCallback = successCallback;
		}

		private void OnSuccess()
		{
			if (_successCallback != null)
				_successCallback();
		}
	}
}
