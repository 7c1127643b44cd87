using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.progress
{
    public class CallProgressSet : CallBase
    {
        public class Factory : CallCreator<CallProgressSet> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string chapter { set { AddParameter("chapter", value); } }

        [JsonIgnore]
        public int currentLevel { set { AddParameter<int>("level", value); } }

        [Inject]
        public CallProgressSet(CoreServerSettings settings)
        {
            command = "/Progress/Set";

            AddParameter("session", settings.session);
        }
    }
}
