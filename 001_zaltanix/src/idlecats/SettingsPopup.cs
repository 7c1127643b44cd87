using Zaltanix.Core.Game.Audio;
using zaltanix.corebase;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    // Settings: sound on or off (the UI category of the MusicSystem), with the game's version and the player's id.
    public class SettingsPopup : IdleCatsBasicPopup
    {
        public GameObject soundOnIcon;
        public GameObject soundOffIcon;
        public TextMeshProUGUI versionLabel;
        public TextMeshProUGUI userIdLabel;

        [Inject] private MusicSystem _musicSystem;
        [Inject] private GameSettings _gameSettings;
        [Inject] private IGameStaticModel _gameStaticModel;

        public void OnInAnimationStart()
        {
            versionLabel.text = "v" + _gameSettings.APP_VERSION;
            userIdLabel.text = _gameStaticModel.LocalUserId;
            RefreshSound();
        }

        public void OnSoundButtonClick()
        {
            if (_musicSystem.IsMute(AudioSystem.ECategory.UI))
            {
                _musicSystem.Unmute(AudioSystem.ECategory.UI);
            }
            else
            {
                _musicSystem.Mute(AudioSystem.ECategory.UI);
            }
            RefreshSound();
        }

        private void RefreshSound()
        {
            bool mute = _musicSystem.IsMute(AudioSystem.ECategory.UI);
            soundOnIcon.SetActive(!mute);
            soundOffIcon.SetActive(mute);
        }
    }
}
