using System.Collections.Generic;
using zaltanix.coreserver.controllers;

namespace Zaltanix.Kernel.Collections
{
    /// <summary>
    /// Unique elements, each one complete or partial, that expire a given number of seconds
    /// (server time) after their last update.
    /// </summary>
    public class ExpirablePartialUniqueList<T>
    {
        class Entry
        {
            public int updateTime;
            public bool complete;
        }

        readonly Dictionary<T, Entry> entries = new Dictionary<T, Entry>();
        readonly ServerTimeController serverTime;
        readonly int expirationTime;

        public ExpirablePartialUniqueList(ServerTimeController serverTime, int expirationTime)
        {
            this.serverTime = serverTime;
            this.expirationTime = expirationTime;
        }

        public bool Contains(T element)
        {
            return entries.ContainsKey(element);
        }

        public bool Add(T element)
        {
            if (Contains(element))
                return false;

            entries.Add(element, new Entry { updateTime = serverTime.GetServerTimestamp() });
            return true;
        }

        public void SetAsUpdated(T element)
        {
            entries[element].updateTime = serverTime.GetServerTimestamp();
        }

        public void SetAsComplete(T element)
        {
            entries[element].complete = true;
        }

        public void SetAsPartial(T element)
        {
            entries[element].complete = false;
        }

        public bool IsExpired(T element)
        {
            return serverTime.GetServerTimestamp() - entries[element].updateTime >= expirationTime;
        }

        public bool IsComplete(T element)
        {
            return entries[element].complete;
        }
    }
}
