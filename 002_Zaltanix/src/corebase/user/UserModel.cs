/*
 * Holds the local user's state in fields that are serialized to and from JSON. Nick, elo and each
 * resource are wrapped in reactive properties so that controllers can subscribe to their changes.
 * Fields marked JsonIgnore are flags that last only for the session. The resources setter merges
 * incoming values into the existing dictionary instead of replacing it, which keeps existing
 * subscriptions attached.
 */
#pragma warning disable 0414
using System;
using System.Collections.Generic;
using zaltanix.json;
using Zaltanix.Frameworks.MVC;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;
using Zenject;

// ReSharper disable once CheckNamespace
namespace zaltanix.corebase.user
{
    public class UserModel : IModel
    {
        [Inject]
        protected IJsonSystem _jsonSystem;

        public int funnel = -1;
        public string id_user = string.Empty;

        [JsonProperty] public ReactiveProperty<string> nick = new ReactiveProperty<string>(string.Empty);

        public string device = string.Empty;
        public string data = string.Empty;

        /// <summary>
        /// Backing store for resources. Its ReactiveProperty instances are kept across loads so
        /// that subscribers stay bound to them.
        /// </summary>
        protected Dictionary<string, ReactiveProperty<int>> _resources = new Dictionary<string, ReactiveProperty<int>>();
        
        public ReactiveProperty<int> elo = new ReactiveProperty<int>();

        public Dictionary<string, SocialNetworkData> social_network_data = new Dictionary<string, SocialNetworkData>();

        public string arena_rank = "notRanked";
        public string last_attack_recieved = string.Empty;
        public string shield_until = string.Empty;

        public string clanId;
        public string clanName;
        public IDictionary<string, string> clanVisuals;

        public int clanLeaveDate;

        public int clanExpelDate;

        public bool isfirstSessionOfDay;

        [JsonIgnore] public bool isTutorialRunning;

        [JsonIgnore] public string currentTutorialId;

        public int first_session;

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public int data_saved_time;

        [JsonIgnore] public bool wasMainTutorialShownThisSession;

        [JsonIgnore] public bool wasSaleShownThisSession;

        [JsonIgnore] public bool isOffline;

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public int video_reward_time;

        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public int video_reward_steps;

        /// <summary>
        /// Replace makes the deserializer build a new dictionary and pass it to the setter instead
        /// of filling the existing one. The setter then copies values into the existing properties
        /// and adds only the new keys. For example, with existing gold 5 and incoming gold 8 and
        /// gems 2, gold's property becomes 8 and gems is added. Keys missing from the input are
        /// kept.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, ReactiveProperty<int>> resources
        {
            get { return _resources; }
            set{ 
                foreach (var resource in value)
                {
                    if (_resources.ContainsKey(resource.Key))
                    {
                        _resources[resource.Key].Value = resource.Value.Value;
                    }
                    else
                    {
                        _resources.Add(resource.Key, resource.Value); 
                    }
                } 
            }
        }

        /// <summary>
        /// Id, LastAttackRecieved and ShieldUntil read the snake_case fields, and their empty
        /// setters discard any assigned value, so data has to be written to the fields themselves.
        /// </summary>
        [CanBeNull]
        public string Id
        {
            get { return id_user; }
            set { }
        }

        [CanBeNull]
        public string LastAttackRecieved
        {
            get { return last_attack_recieved; }
            set { }
        }

        [CanBeNull]
        public string ShieldUntil
        {
            get { return shield_until; }
            set { }
        }

        /// <summary>
        /// True when at least one social network entry exists.
        /// </summary>
        public bool IsUserModelLinked
        {
            get
            {
                return social_network_data.Values.Count > 0;
            }
        }
        
        public class SocialNetworkData
        {
            public string id;
            public string social_network;
            public string real_name;
            public string email;
            public string extra;
        }
    }
}
