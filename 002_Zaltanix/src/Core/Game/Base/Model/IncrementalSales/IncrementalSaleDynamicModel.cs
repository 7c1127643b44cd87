/*
 * Mutable record of one incremental sale's state, with public snake_case fields that
 * IncrementalSale exposes through properties.
 */
using Newtonsoft.Json;

namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public class IncrementalSaleDynamicModel
    {
        public string id;
        public string prize;
        public string type;
        public int amount;
        public int limit;
        public string resource;
        public int base_price;
        public int by_purchase_multiplier;
        public int times_purchased;
        public int end_time;
    }
}
