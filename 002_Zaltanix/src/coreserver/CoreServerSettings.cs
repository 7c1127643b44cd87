using System;
using UnityEngine;

namespace zaltanix.coreserver
{
    /// <summary>
    /// Where the game server is and how the client logs in to it.
    /// </summary>
    [CreateAssetMenu(fileName = "CoreServerSettings", menuName = "Zaltanix/CoreServerSettings")]
    public class CoreServerSettings : ScriptableObject
    {
        public string serverAddress = "http://127.0.0.1:8080/";
        public string S3URL = "http://127.0.0.1:8080/s3/";
        public string signKey = string.Empty;

        [Header("Login")]
        public bool ForceUserId;
        public string UserId = string.Empty;
        public bool ForceRegister;
        public bool AvoidSocialLinking;

        [NonSerialized] public string session = string.Empty;
    }
}
