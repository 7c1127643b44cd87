using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserRegister : CallBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string session = string.Empty;

        // The game data bundle the server hands out (Resources/Bundles/<gameData>) and its MD5, when it names one.
        public string gameData = string.Empty;
        public string gameDataCrc = string.Empty;

        [JsonIgnore]
        public string UserId { set { AddParameter("id_user", value); } }

        [JsonIgnore]
        public string Device { set { AddParameter("device", value); } }

        [JsonIgnore]
        public string Country { set { AddParameter("country", value); } }

        // The client's version goes with it: the server answers ClientVersionRequireUpdate to a version it no longer takes.
        [Inject]
        public CallUserRegister(GameSettings settings)
        {
            command = "/User/Register";
            AddParameter("version", settings.APP_VERSION);
        }

        public class Factory : CallCreator<CallUserRegister> { }
    }
}
