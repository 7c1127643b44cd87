/*
 * Quest group model that pairs its template, which supplies the schedule, manager and quest
 * limits, with per-player data. Template dates appear as StartTime and EndTime, while the data's
 * own start_date and end_date appear as StartedTime and RefreshTime.
 */
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
	public class QuestGroup : IModel
	{
		public class Factory : Factory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup> { }

		public QuestGroup( QuestGroupStaticModel template, QuestGroupDynamicModel data )
		{
			this.Template = template;
			this.Data = data;

			// The dictionary starts empty; data.quests is used only as its capacity and must not
			// be null here.
			this.Quests = new Dictionary<string, Quest>( data.quests.Length );
		}

		public string Id { get { return Data.id; } set { Data.id = value; } }

		public QuestGroupStaticModel Template { get; private set; }
		public QuestGroupDynamicModel Data { get; private set; }

		public int StartTime { get { return Template.start_date; } }
		public int EndTime { get { return Template.end_date; } }
		public bool ActiveOnRegister { get { return Template.active_on_register; } }
		public int ActiveQuests { get { return Template.active_quests; } }
		public string ManagerId { get { return Template.manager; } }
		public string ManagerParameter { get { return Template.manager_parameter; } }

		public int StartedTime { get { return Data.start_date; } }
		public int RefreshTime { get { return Data.end_date; } }

		public IDictionary<string, Quest> Quests { get; private set; }
	}
}
