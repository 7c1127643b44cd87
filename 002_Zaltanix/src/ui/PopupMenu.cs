using zaltanix.input;
using Zenject;

namespace zaltanix.ui
{
	// PopupMenu.cs
	// A menu shown over the others: it enters the MenuController's popup stack when its popup
	// in-animation starts and leaves it when its out-animation starts (or when hidden at once).
	public class PopupMenu : BasicMenu
	{
		[Inject]
		protected FilteredInputModule _filteredInputModule;

		public void OnPopupInAnimationStart()
		{
			_menuController.PushPopup(this);
		}

		public void OnPopupOutAnimationStart()
		{
			_menuController.RemovePopup(this);
		}

		public virtual void OnPopupBackgroundClick()
		{
			OnCloseButtonClick();
		}

		public override void OnNativeBackButtonClick()
		{
			OnCloseButtonClick();
		}

		protected override void PlayAnimation(string animation)
		{
			CallHook("OnPopup" + animation + "AnimationStart");
			base.PlayAnimation(animation);
			CallHook("OnPopup" + animation + "AnimationFinish");
		}
	}
}
