using Zaltanix.Frameworks.MVC;
using zaltanix.corebase;

namespace Zaltanix.Core.Game.Base.Model.Sales
{
	public interface ISale : IModel
	{
		string InAppId { get; }
		InAppStaticModel InApp { get; set; }

		void AssociateWith( SaleDynamicModel data );
	}
}
