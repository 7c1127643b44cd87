/*
 * Read-only view over an IncrementalSaleDynamicModel. Each property reads straight through Data,
 * so a sale reflects later changes to the associated record. Id is the one property that also
 * writes back.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public class IncrementalSale : IIncrementalSale, IModel
    {
        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }
        public IncrementalSaleDynamicModel Data { get; private set; }
        public string Prize => Data.prize;
        public string Type => Data.type;
        public int Amount => Data.amount;
        public int Limit => Data.limit;
        public string Resource => Data.resource;
        public int BasePrice => Data.base_price;
        public int Multiplier => Data.by_purchase_multiplier;
        public int TimesPurchased => Data.times_purchased;
        public int EndTime => Data.end_time;

        public IncrementalSale() {}

        /// <summary>
        /// Keeps the given object itself. Until this is called, Data is null and every property
        /// access throws NullReferenceException.
        /// </summary>
        public virtual void AssociateWith(IncrementalSaleDynamicModel data)
        {
            Data = data;
        }
    }
}
