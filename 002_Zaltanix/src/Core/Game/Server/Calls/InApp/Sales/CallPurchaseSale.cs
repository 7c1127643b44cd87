using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    // A sale's purchase: the in-app purchase call with the sale it buys, to /Sales/Purchase.
    public class CallPurchaseSale : CallInApp
    {
        public new class Factory : CallCreator<CallPurchaseSale> { }

        public bool noSales;

        [JsonIgnore]
        public string saleId { set { AddParameter("sale_id", value); } }

        [Inject]
        public CallPurchaseSale(CoreServerSettings settings) : base(settings)
        {
            command = "/Sales/Purchase";
        }
    }
}
