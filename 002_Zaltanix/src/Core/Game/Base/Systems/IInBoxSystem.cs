using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Inbox;
using zaltanix.coreserver.calls.inbox;

namespace Zaltanix.Core.Game.Base.Systems
{
    public interface IInBoxSystem
    {
        InBoxModel model { get; }

        void Refresh(Action<CallInBoxRefresh> onOk, Action<CallInBoxRefresh> onFail);
        void Delete(string messageId, Action<CallInBoxDelete> onOk, Action<CallInBoxDelete> onFail);
        void Claim(string messageId, Action<CallInBoxClaim> onOk, Action<CallInBoxClaim> onFail);
        void SubscribeToMessageCount(Action subscription);
        List<string> GetMessagesIds();
        List<string> GetSortedMessagesIds();
        int GetMessageCount();
        Message GetMessage(string messageId);
    }
}
