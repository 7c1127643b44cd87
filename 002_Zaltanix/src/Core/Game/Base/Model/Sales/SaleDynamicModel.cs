namespace Zaltanix.Core.Game.Base.Model.Sales
{
	/// <summary>
	/// Sale record: its id, in-app id, time window and description.
	/// </summary>
	public class SaleDynamicModel
	{
		public string id;
		public string in_app;
		public int start_time;
		public int end_time;

		public string sale_description;
	}
}
