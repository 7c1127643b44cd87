using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallCancel : CallBase
    {
        public class Factory : CallCreator<CallCancel> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string FullNick { set { AddParameter("nick", value); } }

        [JsonIgnore]
        public string MessageId { set { AddParameter("message_id", value); } }

        [Inject]
        public CallCancel(CoreServerSettings settings)
        {
            command = "/Friends/Cancel";

            AddParameter("session", settings.session);
        }
    }
}
