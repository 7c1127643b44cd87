/*
 * Wires quests. Factories build Quest and QuestGroup from a static and a dynamic model. Each
 * warehouse is bound under its IWarehouse interface and its concrete type. QuestsSystem is created
 * eagerly, at container build.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Frameworks.Quests.Warehouses;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIQuestsSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // Quest.Factory takes a QuestStaticModel and QuestDynamicModel as arguments and
            // returns a new Quest built from them.
            Container.BindFactory<QuestStaticModel, QuestDynamicModel, Quest, Quest.Factory>();
            Container.BindFactory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup, QuestGroup.Factory>();
            Container.Bind<IWarehouse<Quest>>().To<QuestsWarehouse>().AsSingle();
            Container.Bind<QuestsWarehouse>().AsSingle();
            Container.Bind<IWarehouse<QuestGroup>>().To<QuestsGroupsWarehouse>().AsSingle();
            Container.Bind<QuestsGroupsWarehouse>().AsSingle();
            // NonLazy means QuestsSystem is constructed at install time even if nothing injects
            // it.
            Container.Bind<QuestsSystem>().AsSingle().NonLazy();
        }
    }
}
