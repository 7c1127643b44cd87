/*
 * Combines a quest's static template with the player's dynamic quest state, and copies the
 * per-goal check types and parsed contexts into arrays it owns. The goal arrays are parallel by
 * goal index: check type, context, parameter and target value come from the template, while start
 * amount, progress and visual progress come from the dynamic data. Every indexed getter checks its
 * index against the array it reads and returns a default when the index is out of range: "none",
 * 0, string.Empty or EContext.NONE. Because each getter checks its own array, template and data
 * arrays of different lengths do not throw.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
	public class Quest : IModel
	{
		/// <summary>
		/// Zenject factory that builds a Quest from a template and its dynamic data.
		/// </summary>
		public class Factory : Factory<QuestStaticModel, QuestDynamicModel, Quest> { }

		public enum EContext
		{
			NONE,
			GLOBAL,
			LOCAL
		}

		public Quest( QuestStaticModel template, QuestDynamicModel data )
		{
			Template = template;
			Data = data;

			// A fresh array is built, so replacing entries in GoalCheck leaves the template's
			// array untouched.
			GoalCheck = new string[template.goal_check.Length];
			for(int i = 0; i < template.goal_check.Length; i++ )
			{
				GoalCheck[i] = template.goal_check[i];
			}

			GoalContext = new EContext[template.goal_context.Length];
			for( int i = 0; i < template.goal_context.Length; i++ )
			{
				// Each context string is converted with NONE passed as the fallback value.
				GoalContext[i] = template.goal_context[i].ToEnum( EContext.NONE );
			}
		}

		public string Id { get { return Data.id; } set { Data.id = value; } }

		public QuestStaticModel Template { get; private set; }
		/// <summary>
		/// For a template id of "Q7" this yields "Q7_DEFINITION".
		/// </summary>
		public string DefinitionKey { get { return Template.id + "_DEFINITION"; } }

		public QuestDynamicModel Data { get; private set; }
		public string[] GoalCheck { get; private set; }
		public EContext[] GoalContext { get; private set; }

		public int StartTime { get { return Data.start_time; } set { Data.start_time = value; } }

		public bool IsCompleted { get { return Data.is_completed; } set { Data.is_completed = value; } }
		public bool IsClaimed { get { return Data.is_claimed; } set { Data.is_claimed = value; } }

		public bool IsCheckedInServer { get { return Template.resolved_at_server; } }

		/// <summary>
		/// Always the opposite of IsCheckedInServer.
		/// </summary>
		public bool IsCheckedInClient { get { return !Template.resolved_at_server; } }

		/// <summary>
		/// Counts only reward_resource; GetResourceRewardAmount checks reward_amount separately, so
		/// a missing amount reads as 0.
		/// </summary>
		public int RewardsCount { get { return Template.reward_resource.Length; } }
		public int ChecksCount { get { return Template.goal_check.Length; } }

		public string RewardGachaId { get { return Template.reward_gacha; } }
		public string RewardChestId { get { return Template.reward_chest; } }

		/// <summary>
		/// True only when the gacha id is non-empty and is not the literal "none".
		/// </summary>
		public bool HasRewardGacha { get{ return !string.IsNullOrEmpty( Template.reward_gacha ) && Template.reward_gacha != "none"; } }

		public bool GetIsServerQuest()
		{
			return Template.resolved_at_server;
		}

		public string GetResourceRewardId( int index )
		{
			if( index < 0 || index >= Template.reward_resource.Length )
			{
				// "none" is the same sentinel that HasRewardGacha treats as no reward.
				return "none";
			}
			return Template.reward_resource[index];
		}

		public int GetResourceRewardAmount( int index )
		{
			if( index < 0 || index >= Template.reward_amount.Length )
			{
				return 0;
			}
			return Template.reward_amount[index];
		}

		public string GetCheckType( int index )
		{
			if( index < 0 || index >= GoalCheck.Length )
			{
				return "none";
			}
			return GoalCheck[index];
		}

		public EContext GetContext( int index )
		{
			if( index < 0 || index >= GoalContext.Length )
			{
				return EContext.NONE;
			}
			return GoalContext[index];
		}

		public string GetParameter( int index )
		{
			if( index < 0 || index >= Template.goal_parameter.Length )
			{
				return string.Empty;
			}
			return Template.goal_parameter[index];
		}

		public int GetTargetValue( int index )
		{
			if( index < 0 || index >= Template.goal_value.Length )
			{
				return 0;
			}

			return Template.goal_value[index];
		}

		public int GetInitialValue( int index )
		{
			// Start amounts come from the dynamic data, while targets come from the template
			// through GetTargetValue.
			if( index < 0 || index >= Data.goal_start_amount.Length )
			{
				return 0;
			}

			return Data.goal_start_amount[index];
		}

		public float GetProgress( int index )
		{
			if( index < 0 || index >= Data.progress.Length )
			{
				return 0;
			}

			return Data.progress[index];
		}

		public string GetVisualProgress( int index )
		{
			if( index < 0 || index >= Data.visual_progress.Length )
			{
				return string.Empty;
			}

			return Data.visual_progress[index];
		}
	}
}
