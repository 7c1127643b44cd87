/*
 * Shared base for chest requests. Time and Id become parameters with lowercase keys. The local
 * player's dynamic data, the static game data and the user model are injected for subclasses to
 * use.
 */
using zaltanix.corebase;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
    public class CallChestsBase : CallBase
    {
        [JsonIgnore]
        public int Time
        {
            set { AddParameter("time", value.ToString()); }
        }

        [JsonIgnore]
        public string Id
        {
            set { AddParameter("id", value); }
        }

        [Inject(Id = "localplayer")] 
        public IGameDynamicModel dynamicData;

        [Inject] 
        public IGameStaticModel gameData;

        [Inject(Id = "localplayer")]
        public corebase.user.UserModel player;
    }
}
