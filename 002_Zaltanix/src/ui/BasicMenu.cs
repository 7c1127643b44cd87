using System;
using System.Reflection;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
	// BasicMenu.cs
	// A menu of the UI: its canvas is enabled while it is visible. Show and Hide play its in/out
	// animations; no animation runs here, so their events (OnInAnimationStart, OnInAnimationFinish,
	// OnOutAnimationStart, OnOutAnimationFinish) are called by name at once, on the most derived hook.
	public class BasicMenu : MonoBehaviour
	{
		public Canvas canvas;

		[Inject]
		protected MenuController _menuController;

		public bool isVisible { get; private set; }

		protected virtual void Awake()
		{
			canvas.enabled = isVisible;
		}

		public virtual void Show()
		{
			if (isVisible)
				return;
			isVisible = true;
			gameObject.SetActive(true);
			canvas.enabled = true;
			PlayAnimation("In");
		}

		public virtual void Hide()
		{
			if (!isVisible)
				return;
			PlayAnimation("Out");
			HideNow();
		}

		// Hides at once, without the out animation.
		public virtual void HideNow()
		{
			if (!isVisible)
				return;
			isVisible = false;
			canvas.enabled = false;
			_menuController.RemovePopup(this);
		}

		public virtual void GetFocus()
		{
		}

		public virtual void LoseFocus()
		{
		}

		public virtual void OnCloseButtonClick()
		{
			Hide();
		}

		public virtual void OnNativeBackButtonClick()
		{
			NativeBackButtonController.ShowQuitAlert();
		}

		protected virtual void PlayAnimation(string animation)
		{
			CallHook("On" + animation + "AnimationStart");
			CallHook("On" + animation + "AnimationFinish");
		}

		protected void CallHook(string hook)
		{
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(hook, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(this, null);
					return;
				}
			}
		}
	}
}
