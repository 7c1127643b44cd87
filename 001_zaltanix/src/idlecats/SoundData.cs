/*
 * Chooses the override sound name, or the default when the override is empty, and returns early
 * when both are empty.
 */
using UnityEngine;

namespace zaltanix.idlecats
{ 
    public class SoundData
    {
        public static void GameplaySound(GameObject go,string _defaultSound,string _nameSound="") {
            string _soundRequest = string.IsNullOrEmpty(_nameSound) ? _defaultSound : _nameSound;
            if(string.IsNullOrEmpty(_soundRequest)) {
                return;
            }
        }
    }
}
