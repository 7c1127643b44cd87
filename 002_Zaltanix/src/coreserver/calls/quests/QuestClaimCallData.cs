/*
 * Quest claim reward data; gacha starts as an empty list, so it is non-null before it is filled.
 */
using System.Collections.Generic;
using zaltanix.coreserver.calls.gachas;
using zaltanix.json;
using Zenject;

namespace zaltanix.coreserver.calls.quests
{
	public class QuestClaimCallData
	{
		public List<GachaPrizesModel> gacha = new List<GachaPrizesModel>();

		[Inject]
		protected IJsonSystem _jsonSystem;
	}
}
