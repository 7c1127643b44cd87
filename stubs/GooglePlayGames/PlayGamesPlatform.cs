// Stand-in for the Google Play Games service (GooglePlayGames.PlayGamesPlatform, GooglePlayGames.BasicApi.UIStatus) over the Social
// stand-in's local user: signs in when asked; incremental achievements are kept in memory (steps), the achievements UI only logs them.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum UIStatus { Valid = 1, NotAuthorized = -3 }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

        public void Authenticate(Action<bool> callback) => Social.localUser.Authenticate(callback);

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            if (ok) AchievementSteps[achievementId] = steps + (AchievementSteps.TryGetValue(achievementId, out var s) ? s : 0);
            callback?.Invoke(ok);
        }

        public void ShowAchievementsUI(Action<UIStatus> callback)
        {
            if (!Social.localUser.authenticated) { callback?.Invoke(UIStatus.NotAuthorized); return; }
            foreach (var a in Social.progress) Debug.Log("#PlayGames# achievement " + a.Key + " " + a.Value + "%");
            foreach (var a in AchievementSteps) Debug.Log("#PlayGames# achievement " + a.Key + " " + a.Value + " steps");
            callback?.Invoke(UIStatus.Valid);
        }
    }
}
