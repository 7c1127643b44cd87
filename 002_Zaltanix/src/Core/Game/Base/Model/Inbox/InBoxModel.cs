/*
 * Holds the inbox state: messages keyed by id, a refresh timestamp, and a message counter stored
 * in a UniRx ReactiveProperty. Listeners can then follow changes to the count through
 * SubscribeToClaimed.
 */
using System.Collections.Generic;
using UniRx;
using System;
using UnityEngine;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class InBoxModel
    {
        public int last_refresh;
        public Dictionary<string, Message> messages = new Dictionary<string, Message>();

        public int message_count
        {
            get { return _rxMessageCount.Value; }
            set { _rxMessageCount.Value = value; }
        }

        private readonly ReactiveProperty<int> _rxMessageCount = new ReactiveProperty<int>();

        /// <summary>
        /// A UniRx ReactiveProperty sends its current value to a new subscriber right away, then
        /// again on each change. Dispose the returned handle to stop.
        /// </summary>
        public IDisposable SubscribeToClaimed(Action<int> onClaimed)
        {
            return _rxMessageCount.Subscribe(onClaimed);
        }
    }
}
