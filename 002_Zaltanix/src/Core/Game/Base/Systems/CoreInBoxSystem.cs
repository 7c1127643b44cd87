/*
 * Serves the local player's inbox. Refresh, Delete and Claim each create a server call through the
 * injected CallFactory and set the message id where needed. Each then hands success or failure to
 * optional typed callbacks. The query methods read the InBoxModel from the injected dynamic model
 * and return empty results or null when there is no inbox or no message dictionary.
 */
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Lang;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inbox;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Base.Systems
{
    public class CoreInBoxSystem : IInBoxSystem
    {
        /// <summary>
        /// Zenject fills this with the binding registered under the id "localplayer".
        /// </summary>
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;

        [Inject] private CallFactory _callFactory;

        /// <summary>
        /// Fetched from the dynamic model on every access and never cached, so it may be null until
        /// that model holds an inbox.
        /// </summary>
        public InBoxModel model
        {
            get { return _gameDynamicModel.GetInbox(); }
        }

        /// <summary>
        /// The wrappers cast the finished CallBase with 'as', which gives null if it is some other
        /// call type. Null callbacks are skipped. This method itself does not change the model.
        /// </summary>
        public void Refresh(Action<CallInBoxRefresh> onOk, Action<CallInBoxRefresh> onFail)
        {
            CallInBoxRefresh call = _callFactory.Create<CallInBoxRefresh>();
            call.Call(
                (CallBase c) =>
                {
                    if (onOk != null)
                    {
                        onOk(c as CallInBoxRefresh);
                    }
                },
                (CallBase c) =>
                {
                    if (onFail != null)
                    {
                        onFail(c as CallInBoxRefresh);
                    }
                });
        }

        /// <summary>
        /// The id is sent exactly as given. This method does not remove the message from the local
        /// model.
        /// </summary>
        public void Delete(string messageId, Action<CallInBoxDelete> onOk, Action<CallInBoxDelete> onFail)
        {
            CallInBoxDelete call = _callFactory.Create<CallInBoxDelete>();
            call.MessageId = messageId;
            call.Call(
                (CallBase c) =>
                {
                    if (onOk != null)
                    {
                        onOk(c as CallInBoxDelete);
                    }
                },
                (CallBase c) =>
                {
                    if (onFail != null)
                    {
                        onFail(c as CallInBoxDelete);
                    }
                });
        }

        /// <summary>
        /// Same callback pattern as Delete. The shown code reads no claimed reward and changes no
        /// local state.
        /// </summary>
        public void Claim(string messageId, Action<CallInBoxClaim> onOk, Action<CallInBoxClaim> onFail)
        {
            CallInBoxClaim call = _callFactory.Create<CallInBoxClaim>();
            call.MessageId = messageId;
            call.Call(
                (CallBase c) =>
                {
                    if (onOk != null)
                    {
                        onOk(c as CallInBoxClaim);
                    }
                },
                (CallBase c) =>
                {
                    if (onFail != null)
                    {
                        onFail(c as CallInBoxClaim);
                    }
                });
        }

        public void SubscribeToMessageCount(Action subscription)
        {
        }
        
        /// <summary>
        /// Returns a new list, so callers may change it freely. Its order is whatever order the
        /// dictionary enumerates.
        /// </summary>
        public List<string> GetMessagesIds()
        {
            if (model == null || model.messages == null)
                return new List<string>();

            return new List<string>(model.messages.Keys);
        }

        /// <summary>
        /// Sorted by expiration, earliest first. For example, expirations 300, 100 and 200 come out
        /// in the order 100, 200, 300. List.Sort is unstable, so ids with equal expiration have no
        /// fixed relative order.
        /// </summary>
        public List<string> GetSortedMessagesIds()
        {
            if (model == null || model.messages == null)
                return new List<string>();

            List<string> ids = new List<string>(model.messages.Keys);
            ids.Sort((_a, _b) =>
            {
                int expirationA = model.messages[_a].expiration;
                int expirationB = model.messages[_b].expiration;
                return expirationA.CompareTo(expirationB);
            });
            
            return ids;
        }

        /// <summary>
        /// Returns the model's counter, not messages.Count, so the two can differ.
        /// </summary>
        public int GetMessageCount()
        {
            if (model == null)
                return 0;

            return model.message_count;
        }

        /// <summary>
        /// With no model or no dictionary, this returns null without logging. For an unknown id it
        /// logs an error and returns null. A null messageId makes Dictionary.ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public Message GetMessage(string messageId)
        {
            if (model == null || model.messages == null)
                return null;

            if (model.messages.ContainsKey(messageId))
                return model.messages[messageId];

            Debug.LogError("#InBox# The InBoxModel does not contains a message with key: " + messageId);

            return null;
        }
    }
}
