/*
 * Holds QuestGroup models and fills each group's Quests map by looking up its listed quest ids in
 * the injected quest warehouse.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;
using zaltanix.corebase;

namespace Zaltanix.Frameworks.Quests.Warehouses
{
	public class QuestsGroupsWarehouse : DataWarehouse<QuestGroup>
	{
		[Inject] private IWarehouse<Quest> _questsWarehouse;
        
		protected override bool ResolveReferences(QuestGroup model)
		{
			bool success = true;
			for (int i = 0; i < model.Data.quests.Length; i++)
			{
				Quest quest = _questsWarehouse.Find(model.Data.quests[i]);
				// A missing quest marks the group as failed, but the loop keeps linking the
				// remaining ids.
				if (quest == null)
				{
					success = false;
					continue;
				}

				// The map is keyed by quest Id, so a repeated id keeps a single entry.
				model.Quests[quest.Id] = quest;
			}

			return success;
		}
	}
}
