/*
 * Chat history request. Assigning channel adds it as a parameter, and after injection the session
 * and the GetHistory command path are set. chat_history is a public string array field that starts
 * as null.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chat
{
    public class CallGetHistory : CallBase
    {
        public string[] chat_history = default;
        
        [Inject]
        public CoreServerSettings serverSettings;
        
        public string channel
        {
            set { AddParameter("channel", value); }
        }

        public class Factory : CallCreator<CallGetHistory>
        { }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/ChatService/GetHistory";
        }
    }
}
