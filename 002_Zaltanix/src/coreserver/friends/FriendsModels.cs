/*
 * Holders for friend lists: Friend entries are read from JSON, and both list models keep a
 * dictionary plus a count stored in a UniRx ReactiveProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UniRx;

namespace zaltanix.coreserver.friends
{
    public class Friend
    {
        [JsonProperty]
        public readonly string Nick;

        [JsonProperty]
        public readonly string Avatar;

        [JsonProperty]
        public readonly int Level;

        [JsonProperty]
        public readonly int LastConnection;

        [JsonProperty]
        public readonly bool todayGifted;
    }

    public class FriendModel
    {
        /// <summary>
        /// Private, so outside code can read and write the count only through friendsCount and
        /// cannot subscribe to it.
        /// </summary>
        readonly ReactiveProperty<int> count = new ReactiveProperty<int>();

        public int last_refresh = 0;
        
        public Dictionary<string, Friend> friends = new Dictionary<string, Friend>();

        /// <summary>
        /// Stored separately from friends.Count; nothing here keeps the two in step.
        /// </summary>
        public int friendsCount 
        {
            get { return count.Value; }
            set { count.Value = value; }
        }

        /// <summary>
        /// Returns null when the nick is absent; a null nick makes Dictionary.TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public Friend GetFriendByNick(string nick) 
        {
            Friend data = null;
            friends.TryGetValue(nick, out data);
            return data;
        }
    }

    public class SuggestedFriendsModel
    {
        readonly ReactiveProperty<int> count = new ReactiveProperty<int>();

        public int last_refresh = 0;

        public Dictionary<string, Friend> friends = new Dictionary<string, Friend>();

        /// <summary>
        /// Same separate count as FriendModel, with no lookup helper for suggested friends.
        /// </summary>
        public int friendsCount
        {
            get { return count.Value; }
            set { count.Value = value; }
        }
    }
}
