using System;
using Zaltanix.Core.Game.Base.Model.Quests;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using Zenject;

namespace Zaltanix.Core.Game.Base.Systems
{
    public class QuestsSystem
    {
        [Inject] private CallFactory _callFactory;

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
