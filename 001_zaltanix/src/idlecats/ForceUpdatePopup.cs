/*
 * Full-screen menu that plays open and close sounds and opens the URL from GameSettings when
 * accepted. It answers the device back button with the quit alert instead of closing, so the
 * player cannot dismiss it.
 */
using zaltanix.corebase;
using zaltanix.ui;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace zaltanix.idlecats
{
	public class ForceUpdatePopup : BasicMenu
	{
		[Inject] private MusicSystem _musicSystem = default;
		[Inject] private GameSettings _gameSettings = default;
		[Inject] private GameStaticModel _gameStaticModel = default;
		
		#region Public Variables
		public TextMeshProUGUI versionLabel;
		public string openSound;
		public string closeSound;
		#endregion
        
		#region Serialized Fields
		#endregion

		private UnityAction _acceptCallback;
		
		#region Event Handlers
		public void OnInAnimationStart()
		{
			_musicSystem.PlayUISound ("ui_menu_open", openSound) ;
		}

		public void OnOutAnimationStart()
		{
			_musicSystem.PlayUISound ("ui_menu_close", closeSound);
		}

		public void SetAcceptButtonCallback(UnityAction callback)
		{
			_acceptCallback = callback;
		}

		/// <summary>
		/// The menu stays open; accepting only sends the player to the URL.
		/// </summary>
		public void OnAcceptButtonClick()
		{
			Application.OpenURL(_gameSettings.URL_GOOGLE_PLAY);
		}
		
		public override void OnNativeBackButtonClick()
		{
			NativeBackButtonController.ShowQuitAlert();
		}
		#endregion
	}
}
