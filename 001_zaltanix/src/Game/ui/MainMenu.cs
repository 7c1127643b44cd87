/*
 * A main menu whose video-ads button calls ShowVideo on the video ad system with the key
 * "MAIN_MENU". Initialize must run first, because it resolves that system.
 */
using zaltanix.kernel;
using zaltanix.ui;
using zaltanix.video;
using Zenject;

namespace zaltanix.game.ui
{
	public class MainMenu : BasicMenu
	{

		private DiContainer _container;
		private VideoAdSystem _videoAdSystem;

		public MainMenu () { }

		public void Initialize() {
			if (_container == null) {
				_container = UnityEngine.Object.FindObjectOfType<SceneContext> ().Container;
				_videoAdSystem = _container.Resolve<VideoAdSystem> ();
			}
		}

		public void OnVideoAdsButtonClick() {
			_videoAdSystem.ShowVideo ("MAIN_MENU");
		}

		public void OnSalesButtonClicked() {
			
		}
		
	}
}
