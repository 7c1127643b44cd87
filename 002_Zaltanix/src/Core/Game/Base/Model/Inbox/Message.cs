/*
 * Data for one inbox message. GetType turns the string type field into MessageType through
 * EnumBaseType.Parse. On a Message-typed reference, that GetType hides object.GetType.
 */
using Zaltanix.Lang;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class Message
    {
        public enum MessageType
        {
            NONE,
            MESSAGE,
            REWARDS,
            GACHA,
            FRIEND_REQUEST,
            MESSAGE_FROM,
        }

        public string id;
        public string from;
        public string type;
        public TextType title;
        public int expiration;
        public BodyType body;
        public string gacha;

        public MessageType GetType()
        {
            return EnumBaseType.Parse<MessageType>(type);
        }
    }
}
