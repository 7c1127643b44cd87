using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    public class CallPurchaseSale : CallBase
    {
        public class Factory : CallCreator<CallPurchaseSale> { }

        [Inject(Id = "localplayer")]
        public UserModel player;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string tid;

        public bool noSales;

        [JsonIgnore]
        public string saleId { set { AddParameter("sale_id", value); } }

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
        public CallPurchaseSale(CoreServerSettings settings)
        {
            command = "/Sales/Purchase";

            AddParameter("session", settings.session);
        }
    }
}
