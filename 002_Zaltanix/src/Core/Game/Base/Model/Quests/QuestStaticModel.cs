namespace Zaltanix.Core.Game.Base.Model.Quests
{
	/// <summary>
	/// Static quest definition loaded as data. goal_check, goal_context, goal_parameter and
	/// goal_value are parallel by goal index, as are reward_resource and reward_amount. Quest reads
	/// them through bounds-checked indexed getters.
	/// </summary>
	public class QuestStaticModel
	{
		public string id;
		public bool resolved_at_server;
		public string description;
		public string[] reward_resource;
		public int[] reward_amount;
		public string[] goal_check;
		public string[] goal_context;
		public string[] goal_parameter;
		public int[] goal_value;
		public string reward_gacha;
		public string reward_chest;
		public int xp;
		public double[] local_goal_values;
		public string local_reward_resource;
		public double local_reward_amount;
		public string icon;
		public int group_id;
		public int group_tier;
	}
}
