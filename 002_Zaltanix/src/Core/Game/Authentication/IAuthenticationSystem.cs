using System;
using GooglePlayGames;
using UnityEngine;

namespace Zaltanix.Core.Game.Authentication
{
    /// <summary>
    /// Signs the player in to a social network.
    /// </summary>
    public interface IAuthenticationSystem
    {
        string SocialNetworkName { get; }
        bool IsAuthenticated();
        string GetUserId();
        void Authenticate(Action<string> onSuccess, Action<string> onFail);
    }

    /// <summary>
    /// Signs in to Google Play Games; the signed in player is Unity's Social local user.
    /// </summary>
    public class GooglePlayAuthenticationSystem : IAuthenticationSystem
    {
        public string SocialNetworkName { get { return "GooglePlay"; } }

        public bool IsAuthenticated()
        {
            return Social.localUser.authenticated;
        }

        public string GetUserId()
        {
            return Social.localUser.id;
        }

        public void Authenticate(Action<string> onSuccess, Action<string> onFail)
        {
            PlayGamesPlatform.Instance.Authenticate(success =>
            {
                Debug.Log("#Authentication# Google Play sign in " + (success ? "succeeded" : "failed"));
                if (success)
                    onSuccess(Social.localUser.id);
                else
                    onFail("Google Play sign in failed");
            });
        }
    }
}
