/*
 * Sends friend-list requests to the server. Each public method creates a call object from the
 * injected call factory, fills in the nick, message id or nick list that request needs, and starts
 * the call. Results come back only through the two callbacks: success invokes onSuccess, and
 * failure passes the call's errorCode to onFailure. Both callbacks are invoked with
 * null-conditional calls, so either may be null. No local state is read or changed here.
 */
using System;
using Zaltanix.Messaging;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.friends;
using zaltanix.coreserver.controllers;
using Zenject;


namespace zaltanix.corebase
{
    public class FriendsSystem
    {
        [Inject] private IMessageBus messageBus;
        [Inject] private ServerTimeController serverTime;
        [Inject] private CallFactory _callFactory;

        public FriendsSystem()
        {
        }

        /// <summary>
        /// The success lambda ignores its callObject, so no response data reaches the caller; only
        /// the fact of success or an error code does.
        /// </summary>
        public void InviteFriend(string fullNick, Action onSuccess, Action<int> onFailure)
        {
            var call = _callFactory.Create<CallInvite>();
            call.FullNick = fullNick;
            call.Call
            (
                callObject =>
                {
                    onSuccess?.Invoke();
                },
                callObject =>
                {
                    onFailure?.Invoke(callObject.errorCode);
                }
            );
        }

        /// <summary>
        /// Both the nick and the messageId are set on the call before it starts; CancelFriend needs
        /// the same pair.
        /// </summary>
        public void AcceptFriend(string fullNick, string messageId, Action onSuccess, Action<int> onFailure)
        {
            var call = _callFactory.Create<CallAccept>();
            call.FullNick = fullNick;
            call.MessageId = messageId;
            call.Call
            (
                callObject =>
                {
                    onSuccess?.Invoke();
                },
                callObject =>
                {
                    onFailure?.Invoke(callObject.errorCode);
                }
            );
        }

        public void CancelFriend(string fullNick, string messageId, Action onSuccess, Action<int> onFailure)
        {
            var call = _callFactory.Create<CallCancel>();
            call.FullNick = fullNick;
            call.MessageId = messageId;
            call.Call
            (
                callObject =>
                {
                    onSuccess?.Invoke();
                },
                callObject =>
                {
                    onFailure?.Invoke(callObject.errorCode);
                }
            );
        }

        /// <summary>
        /// The whole nick array goes into one call, so removing several friends is a single request
        /// with one success or one failure for all of them.
        /// </summary>
        public void DeleteFriends(string[] friendsFullNicks, Action onSuccess, Action<int> onFailure)
        {
            var call = _callFactory.Create<CallRemove>();
            call.FriendsNicks = friendsFullNicks;
            call.Call
            (
                callObject =>
                {
                    onSuccess?.Invoke();
                },
                callObject =>
                {
                    onFailure?.Invoke(callObject.errorCode);
                }
            );
        }

        /// <summary>
        /// No fields are set on this call, and the callbacks carry no data, so a caller only learns
        /// whether the refresh succeeded.
        /// </summary>
        public void RefreshFriends(Action onSuccess, Action<int> onFailure)
        {
            var call = _callFactory.Create<CallRefresh>();
            call.Call
            (
                callObject =>
                {
                    onSuccess?.Invoke();
                },
                callObject =>
                {
                    onFailure?.Invoke(callObject.errorCode);
                }
            );
        }

        /// <summary>
        /// Like InviteFriend, only FullNick is set; a failure hands the server's error code to
        /// onFailure.
        /// </summary>
        public void SendGift(string fullNick, Action onSuccess, Action<int> onFailure)
        {
            var call = _callFactory.Create<CallSendGift>();
            call.FullNick = fullNick;
            call.Call
            (
                callObject =>
                {
                    onSuccess?.Invoke();
                },
                callObject =>
                {
                    onFailure?.Invoke(callObject.errorCode);
                }
            );
        }
    }
}
