using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallSendGift : CallBase
    {
        public class Factory : CallCreator<CallSendGift> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string FullNick { set { AddParameter("nick", value); } }

        [Inject]
        public CallSendGift(CoreServerSettings settings)
        {
            command = "/Friends/SendGift";

            AddParameter("session", settings.session);
        }
    }
}
