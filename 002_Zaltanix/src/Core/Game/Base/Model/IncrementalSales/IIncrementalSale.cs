namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public interface IIncrementalSale
    {
        void AssociateWith(IncrementalSaleDynamicModel data);
    }
}
