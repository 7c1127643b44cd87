using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Frameworks.Statistics
{
	public class Statistic : IModel
	{
		public Statistic( StatisticsDynamicModel data )
		{
			Data = data;
		}

		public string Id { get { return Data.id; } set { Data.id = value; } }

		public StatisticsDynamicModel Data { get; private set; }
	}
}
