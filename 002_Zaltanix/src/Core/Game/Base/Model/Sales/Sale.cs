/*
 * Sale model. Its data is attached after construction through AssociateWith, and Price and
 * IsWarehouseFilled both read the InApp model.
 */
using Zaltanix.Frameworks.MVC;
using zaltanix.corebase;

namespace Zaltanix.Core.Game.Base.Model.Sales
{
	public class Sale : ISale
	{
		public Sale()
		{
		}

		public string Id { get { return Data.id; } set { Data.id = value; } }
		public SaleDynamicModel Data { get; private set; }

		public string InAppId { get { return Data.in_app; } }
		public InAppStaticModel InApp { get; set; }

		public int StartTime { get { return Data.start_time; } }
		public int EndTime { get { return Data.end_time; } }

		/// <summary>
		/// Reads InApp, so InApp must be assigned before Price is used.
		/// </summary>
		public float Price { get { return InApp.pseudoprice; } }

		/// <summary>
		/// Until this is called, Data is null and the id and time getters throw.
		/// </summary>
		public virtual void AssociateWith( SaleDynamicModel data )
		{
			Data = data;
		}
		public bool IsWarehouseFilled( string resourceName )
		{
			return InApp.IsWarehouseFilled( resourceName );
		}

	}
}
