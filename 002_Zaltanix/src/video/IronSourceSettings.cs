/*
 * Asset holding one game id for each of two platforms, created from the editor's asset menu;
 * gameId returns the Android id when running on Android.
 */
using UnityEngine;

namespace zaltanix.video
{
    [CreateAssetMenu(fileName = "IronSourceSettings", menuName = "Zaltanix/IronSource Settings")]
    public class IronSourceSettings : ScriptableObject
    {
        [SerializeField]
        private string androidGameId;

        [SerializeField]
        private string iosGameId;

        /// <summary>
        /// Game Id depending on the target platform of the build.
        /// </summary>
        public string gameId
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                    return androidGameId;

                // Every platform other than Android, the editor included, gets the iOS id.
                return iosGameId;
            }
        }
    }
}
