using System;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using zaltanix.kernel;
using Zenject;

namespace Zaltanix.Core.Game.Base.Systems
{
    public class QuestsSystem
    {
        [Inject] private CallFactory _callFactory;
        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        [Inject] private IWarehouse<Quest> _questsWarehouse;
        [Inject] private IWarehouse<QuestGroup> _questGroupsWarehouse;
        [Inject] private Quest.Factory _questFactory;
        [Inject] private QuestGroup.Factory _questGroupFactory;

        [Inject]
        private void OnInject(IMessageBusGlobalSubscriber messageBus)
        {
            messageBus.Subscribe<LoginOkEvent>(RefreshWarehouses);
        }

        // Fills the warehouses with the player's quests and quest groups, as the server sent them at login.
        public void RefreshWarehouses(IMessageBusEvent loginOk = null)
        {
            _questsWarehouse.Clear();
            _questGroupsWarehouse.Clear();
            foreach (string id in _gameDynamicModel.Quests)
            {
                QuestDynamicModel data = _gameDynamicModel.GetQuest(id);
                _questsWarehouse.Register(id, _questFactory.Create(_gameStaticModel.GetQuest(data.template_id), data));
            }
            foreach (string id in _gameDynamicModel.QuestsGroups)
            {
                QuestGroupDynamicModel data = _gameDynamicModel.GetQuestGroup(id);
                _questGroupsWarehouse.Register(id, _questGroupFactory.Create(_gameStaticModel.GetQuestGroup(data.template_id), data));
            }
            _questsWarehouse.ResolvePending();
            _questGroupsWarehouse.ResolvePending();
        }

        // The group (kept by its holders) takes its quests as the server's last reply left them; their quests are made anew.
        private void RefreshGroup(QuestGroup group)
        {
            QuestGroupDynamicModel data = _gameDynamicModel.GetQuestGroup(group.Id);
            if (data == null)
                return;
            group.Data.quests = data.quests;
            group.Quests.Clear();
            foreach (string id in data.quests)
            {
                QuestDynamicModel quest = _gameDynamicModel.GetQuest(id);
                if (_questsWarehouse.Find(id) != null)
                    _questsWarehouse.Unregister(id);
                _questsWarehouse.Register(id, _questFactory.Create(_gameStaticModel.GetQuest(quest.template_id), quest));
            }
            _questGroupsWarehouse.ResolveReferences(group);
        }

        // Claims the quest's reward in the server; once it answers, the quest is claimed.
        public void Claim(QuestGroup group, Quest quest, Action<CallQuestsClaim> onOk, Action<CallQuestsClaim> onFail)
        {
            CallQuestsClaim call = _callFactory.Create<CallQuestsClaim>();
            call.QuestGroup = group.Id;
            call.QuestId = quest.Id;
            call.Call(
                (CallBase c) =>
                {
                    quest.IsClaimed = true;
                    RefreshGroup(group);
                    if (onOk != null)
                    {
                        onOk(c as CallQuestsClaim);
                    }
                },
                (CallBase c) =>
                {
                    if (onFail != null)
                    {
                        onFail(c as CallQuestsClaim);
                    }
                });
        }
    }
}
