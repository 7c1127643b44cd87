/*
 * Claims a quest reward identified by quest_group and quest_id; questGachaReward holds the result
 * data.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.quests
{
	public class CallQuestsClaim : CallBase
	{
		public class Factory : CallCreator<CallQuestsClaim> { }

		[Inject(Id = "localplayer")]
		public UserModel player;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		public string QuestGroup { set { AddParameter("quest_group", value); } }

		public string QuestId { set { AddParameter("quest_id", value); } }

		/// <summary>
		/// JsonProperty lets Json.NET assign the private setter, and no code in this class sets it.
		/// </summary>
		[JsonProperty]
		public QuestClaimCallData questGachaReward { get; private set; }

		[Inject]
		public CallQuestsClaim(CoreServerSettings settings)
		{
			command = "/Quests/Claim";

			AddParameter("session", settings.session);
		}
	}
}
