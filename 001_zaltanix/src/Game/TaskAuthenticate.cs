/*
 * Startup task that may sign the player into a social network and then link that account to the
 * server user. Two PlayerPrefs flags decide whether to authenticate. Either outcome completes the
 * task, so the startup sequence never waits on the network result. On success it waits for the
 * next LoginOkEvent. If the user is still unlinked, it asks the server whether a link exists. On
 * the "link does not exist" error it sends CallUpdateLink with the user id, social id and network
 * name.
 */
using UnityEngine;
using zaltanix.taskmanager;

using Zenject;

using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls.social;
using Zaltanix.Core.Game.Authentication;
using Zaltanix.Kernel;
using zaltanix.kernel;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;

namespace zaltanix.game
{
    public class TaskAuthenticate : Task
    {
        [Inject] private IAuthenticationSystem _authenticateSystem;
        [Inject] private UserModel _userModel;
        [Inject] private CallFactory _callFactory;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject] protected zaltanix.coreserver.CoreServerSettings serverSettings;

        protected override void DoStart()
        {
            // With social linking disabled in the server settings, the task completes at once
            // without touching the flags.
            if (serverSettings.AvoidSocialLinking)
            {
                Complete();
                return;
            }

            // A user who was authenticated before but is not now is re-authenticated on every
            // start.
            if (PlayerPrefsX.GetBool("HasBeenAuthenticated", false) && !_authenticateSystem.IsAuthenticated())
            {
                _authenticateSystem.Authenticate(OnAuthenticateSuccess, OnAuthenticateFailed);
            }
            else if (!PlayerPrefsX.GetBool("HasTriedAuthentication", false))
            {
                PlayerPrefsX.SetBool("HasTriedAuthentication", true);
                _authenticateSystem.Authenticate(OnAuthenticateSuccess, OnAuthenticateFailed);
            }
            else
                Complete();
        }

        private void OnAuthenticateSuccess(string info)
        {
            // The subscription is made only after a successful sign-in. The link check then runs
            // once the server login event arrives, which can be after this task has completed.
            _messageBus.Subscribe<LoginOkEvent>(OnLoginOk);
            Complete();
        }

        private void OnAuthenticateFailed(string info)
        {
            Complete();
        }

        private void OnLoginOk(Zaltanix.Messaging.IMessageBusEvent message)
        {
            // Unsubscribing first makes the handler run at most once per subscription.
            _messageBus.UnSubscribe<LoginOkEvent>(OnLoginOk);

            if (!_userModel.IsUserModelLinked)
            {
                var callLink = _callFactory.Create<CallCheckLink>();
                // If the social session was lost before the login event, nothing is sent.
                if (!_authenticateSystem.IsAuthenticated())
                    return;

                callLink.id = _authenticateSystem.GetUserId();

                ((CallBase)callLink).Call(
                    (reply) => { },
                    (reply) =>
                    {
                        // Only this error code leads to creating the link. Any other error is
                        // dropped.
                        if (reply.errorCode == ErrorCodes.SocialNetworkLinkDoesNotExist)
                        {
                            var callUpdateLink = _callFactory.Create<CallUpdateLink>();
                            callUpdateLink.idUser = _userModel.id_user;
                            callUpdateLink.id = _authenticateSystem.GetUserId();
                            callUpdateLink.socialNetwork = _authenticateSystem.SocialNetworkName;
                            ((CallBase)callUpdateLink).Call(
                                (linkReply) => { },
                                (linkReply) => { });
                        }
                    });
            }
        }
    }
}
