using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallAccept : CallBase
    {
        public class Factory : CallCreator<CallAccept> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string FullNick { set { AddParameter("nick", value); } }

        [JsonIgnore]
        public string MessageId { set { AddParameter("message_id", value); } }

        [Inject]
        public CallAccept(CoreServerSettings settings)
        {
            command = "/Friends/Accept";

            AddParameter("session", settings.session);
        }
    }
}
