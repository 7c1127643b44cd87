using UnityEngine;

namespace zaltanix.corebase
{
    [CreateAssetMenu(fileName = "GameSettings", menuName = "Zaltanix/Game Settings")]
    public class GameSettings : ScriptableObject
    {
        public string APP_NAME;
        public float APP_VERSION;
        public string GOOGLE_SENDER_ID;
        public string URL_GOOGLE_PLAY;
        public bool TUTORIAL_DISABLED;
        public int CLANS_CACHE_EXPIRATION_TIME;
    }
}
