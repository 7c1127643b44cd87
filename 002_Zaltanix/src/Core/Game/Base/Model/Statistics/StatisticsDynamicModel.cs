namespace Zaltanix.Core.Game.Base.Model.Statistics
{
	public class StatisticsDynamicModel
	{
		public string id;
		public long value;
	}
}
