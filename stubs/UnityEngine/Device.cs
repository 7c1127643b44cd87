// Stand-in for Unity (UnityEngine Screen, SleepTimeout, Social + SocialPlatforms.ILocalUser, AndroidJavaClass/Object).
// Screen size is set by the host; the social platform is a local user that signs in at once (Authenticate) and keeps
// the achievement progress reported; there is no Android runtime here, so the Java bridge throws as off Android.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated) Social.progress[achievementID] = progress;
            callback?.Invoke(localUser.authenticated);
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string id => "local-" + Environment.UserName;
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) => throw new Exception("AndroidJavaObject " + className + ": no Android runtime here");
        public T Call<T>(string methodName, params object[] args) => throw new Exception("no Android runtime here");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) => throw new Exception("no Android runtime here");
        public T CallStatic<T>(string methodName, params object[] args) => throw new Exception("no Android runtime here");
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}
