/*
 * Holds a player's progress record and exposes its id through the wrapped dynamic data.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Progress
{
	public class Progress : IModel
	{
		public Progress( ProgressDynamicModel data )
		{
			Data = data;
		}

		public string Id { get { return Data.id; } set { Data.id = value; } }

		public ProgressDynamicModel Data { get; private set; }
	}
}
