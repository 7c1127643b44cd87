namespace Zaltanix.Core.Game.Base.Model.Quests
{
	/// <summary>
	/// Static quest group definition: its schedule, manager settings, quest ids and active-quest
	/// count.
	/// </summary>
	public class QuestGroupStaticModel
	{		
		public string id;
		public int start_date;
		public int end_date;
		public bool active_on_register;
		public int active_quests;
		public string manager;
		public string[] quests;
		public string manager_parameter;
		public int groups_count;
	}
}
