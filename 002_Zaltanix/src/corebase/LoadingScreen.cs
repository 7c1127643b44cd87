using UnityEngine;
using zaltanix.ui;
using zaltanix.kernel;
using Zenject;

namespace zaltanix.corebase
{
	/// <summary>
	/// Unity loading screen component. The in-animation start resets progress to 0, the
	/// in-animation finish tells the kernel the screen is shown, and each progress change calls the
	/// overridable RefreshProgressUI hook.
	/// </summary>
	public class LoadingScreen : MonoBehaviour
	{
		[Inject]
		protected Kernel _kernel;

		public float progress { get; protected set; }
		public BasicMenu loadingMenu { get; protected set; }

		public virtual void OnInAnimationStart()
		{
			progress = 0;
			RefreshProgressUI();
		}

		public virtual void OnInAnimationFinish()
		{
			_kernel.MarksLoadingScreenAsShown();
		}

		public virtual void OnOutAnimationStart()
		{
			loadingMenu = null;
		}

		public void AddProgress( float newProgress )
		{
			// Accumulates without clamping, so repeated additions can exceed any intended maximum.
			progress += newProgress;
			RefreshProgressUI();
		}

		public void SetProgress( float newProgress )
		{
			progress = newProgress;
			RefreshProgressUI();
		}

		protected virtual void RefreshProgressUI()
		{
		}

	}
}
