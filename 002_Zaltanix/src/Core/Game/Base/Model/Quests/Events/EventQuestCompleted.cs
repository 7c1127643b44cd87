/*
 * Message-bus event that carries the id of a quest that has just been marked completed.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Base.Model.Quests.Events
{
	public class EventQuestCompleted : IMessageBusEvent
	{
		public string IdQuestCompleted { get { return _idQuestCompleted; } }
		private string _idQuestCompleted;

		public EventQuestCompleted( string questCompletedId )
		{
			_idQuestCompleted = questCompletedId;
		}
	}
}
