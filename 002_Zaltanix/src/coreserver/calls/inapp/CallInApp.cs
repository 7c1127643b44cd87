using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallInApp : CallBase
    {
        public class Factory : CallCreator<CallInApp> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string tid;

        [JsonIgnore]
        public string inApp { set { AddParameter("inapp", value); } }

        [JsonIgnore]
        public string receipt { set { AddParameter("receipt", value); } }

        [JsonIgnore]
        public string key { set { AddParameter("key", value); } }

        [JsonIgnore]
        public string Idfa { set { AddParameter("idfa", value); } }

        [JsonIgnore]
        public string Quantity { set { AddParameter("quantity", value); } }

        [JsonIgnore]
        public string QuantityStrign { set { AddParameter("quantity_string", value); } }

        [JsonIgnore]
        public string CurrencyCode { set { AddParameter("currency_code", value); } }

        [JsonIgnore]
        public string PackName { set { AddParameter("pack_name", value); } }

        [Inject]
        public CallInApp(CoreServerSettings settings)
        {
            command = "/InApp/Purchase";

            AddParameter("session", settings.session);
        }
    }
}
