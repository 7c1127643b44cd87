/*
 * Chat request that adds a message. Assigning channel and message adds them as parameters, and
 * after injection the session parameter and the AddMessage command path are set. The Factory
 * creates instances through the container.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chat
{
    public class CallAddMessage : CallBase
    {
        
        [Inject]
        public CoreServerSettings serverSettings;
        
        public string channel
        {
            set { AddParameter("channel", value); }
        }

        public string message
        {
            set { AddParameter("message", value); }
        }

        public class Factory : CallCreator<CallAddMessage>
        { }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/ChatService/AddMessage";
        }
    }
}
