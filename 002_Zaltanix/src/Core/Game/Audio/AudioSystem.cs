using UnityEngine;

namespace Zaltanix.Core.Game.Audio
{
    /// <summary>
    /// Plays sounds by name in categories that can be muted one by one.
    /// </summary>
    public class AudioSystem
    {
        public enum ECategory
        {
            None,
            UI
        }

        public enum EPlayMode
        {
            OneShot
        }

        public enum EPriority
        {
            Low
        }

        public bool Play(string name, ECategory category, float pitch, EPlayMode playMode, EPriority priority)
        {
            if (IsMute(category))
                return false;

            Debug.Log("#Audio# Play " + name + " (" + category + ", pitch " + pitch + ", " + playMode + ", " + priority + ")");
            return true;
        }

        // A muted category stays muted across starts.
        const string MUTE_KEY = "AudioMute_";

        public bool IsMute(ECategory category)
        {
            return PlayerPrefs.GetInt(MUTE_KEY + category, 0) == 1;
        }

        public void Mute(ECategory category)
        {
            PlayerPrefs.SetInt(MUTE_KEY + category, 1);
        }

        public void Unmute(ECategory category)
        {
            PlayerPrefs.SetInt(MUTE_KEY + category, 0);
        }
    }
}
