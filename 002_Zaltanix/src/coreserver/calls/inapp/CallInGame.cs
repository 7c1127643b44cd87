using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallInGame : CallBase
    {
        public class Factory : CallCreator<CallInGame> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string inGame { set { AddParameter("ingame", value); } }

        [Inject]
        public CallInGame(CoreServerSettings settings)
        {
            command = "/InGame/Purchase";

            AddParameter("session", settings.session);
        }
    }
}
