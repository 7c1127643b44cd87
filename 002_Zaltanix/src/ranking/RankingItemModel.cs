using Zaltanix.Frameworks.MVC;

namespace zaltanix.ranking
{
	/// <summary>
	/// One ranking entry: user id, nickname and score, with the user id used as the model Id.
	/// </summary>
	public class RankingItemModel : IModel
	{
		public string Id { get{ return id_user; } set { id_user = value; } }

		public string id_user;

		public string nick;

		public int ranking_score;
	}
}
