using System.Linq;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Quests.Warehouses;
using Zenject;
using Xunit;

namespace Tests
{
    public class WarehouseTests
    {
        static Quest NewQuest(string id) =>
            new Quest(new QuestStaticModel { id = id, goal_check = new string[0], goal_context = new[] { "LOCAL" } }, new QuestDynamicModel { id = id });

        [Fact]
        public void QuestsGroupsWarehouseFillsAGroupOnceItsQuestsAreRegistered()
        {
            var container = new DiContainer();
            container.Bind<IWarehouse<Quest>>().To<QuestsWarehouse>().AsSingle();
            container.Bind<QuestsGroupsWarehouse>().AsSingle();
            var quests = container.Resolve<IWarehouse<Quest>>();
            var groups = container.Resolve<QuestsGroupsWarehouse>();

            var group = new QuestGroup(new QuestGroupStaticModel(), new QuestGroupDynamicModel { id = "DAILY", quests = new[] { "Q1", "Q2" } });
            groups.Register(group.Id, group);
            quests.Register("Q1", NewQuest("Q1"));
            Assert.False(groups.ResolvePending()); // Q2 is not there yet
            Assert.Equal(new[] { "Q1" }, group.Quests.Keys.ToArray());

            quests.RegisterAndResolve("Q2", NewQuest("Q2"));
            Assert.True(groups.ResolvePending());
            Assert.Same(group, groups.Find("DAILY"));
            Assert.Same(quests.Find("Q2"), group.Quests["Q2"]);
            Assert.Equal(Quest.EContext.LOCAL, group.Quests["Q1"].GoalContext[0]);

            groups.Unregister("DAILY");
            Assert.Null(groups.Find("DAILY"));
            Assert.Equal(new[] { "Q1", "Q2" }, quests.Select(q => q.Id).OrderBy(id => id).ToArray());
        }
    }
}
