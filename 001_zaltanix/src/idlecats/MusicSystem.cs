using Zaltanix.Core.Game.Audio;
using Zenject;

namespace zaltanix.idlecats
{
    // Music and UI sounds of the game, played through the AudioSystem; each category can be muted.
    public class MusicSystem
    {
        public const string MAIN_THEME = "main_theme";
        public const string GAME_THEME = "game_theme";

        [Inject] private AudioSystem _audioSystem;

        private string _music;
        private bool _musicPlaying;

        public void PlayMainTheme()
        {
            PlayMusic(MAIN_THEME);
        }

        public void Enable()
        {
            PlayMusic(GAME_THEME);
        }

        // The music stops while its category is muted and starts again once it is unmuted.
        public void UpdateSystem(float deltaTime)
        {
            if (IsMute(AudioSystem.ECategory.UI))
            {
                _musicPlaying = false;
            }
            else if (!_musicPlaying && _music != null)
            {
                PlayMusic(_music);
            }
        }

        public bool IsMute(AudioSystem.ECategory category)
        {
            return _audioSystem.IsMute(category);
        }

        public void Mute(AudioSystem.ECategory category)
        {
            _audioSystem.Mute(category);
        }

        public void Unmute(AudioSystem.ECategory category)
        {
            _audioSystem.Unmute(category);
        }

        // Plays the given sound, or the default one when none is given.
        public void PlayUISound(string defaultSound, string sound = "")
        {
            Play(string.IsNullOrEmpty(sound) ? defaultSound : sound);
        }

        public void PlayButtonClick()
        {
            Play("ui_button_click");
        }

        public void PlayCropTap()
        {
            Play("crop_tap");
        }

        public void PlayCropFail()
        {
            Play("crop_fail");
        }

        public void PlayDroneTap(DroneController.eType type)
        {
            Play("drone_tap_" + type.ToString().ToLower());
        }

        private void PlayMusic(string music)
        {
            _music = music;
            _musicPlaying = Play(music);
        }

        private bool Play(string sound)
        {
            return _audioSystem.Play(sound, AudioSystem.ECategory.UI, 1f, AudioSystem.EPlayMode.OneShot, AudioSystem.EPriority.Low);
        }
    }
}
