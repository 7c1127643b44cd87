/*
 * Per-player group state: the dates and the quest ids.
 */
namespace Zaltanix.Core.Game.Base.Model.Quests
{
	public class QuestGroupDynamicModel
	{
		public string id;
		public string template_id;
		public int start_date;
		public int end_date;
		public string[] quests;
	}
}
