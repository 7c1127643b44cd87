using Zaltanix.Messaging;

namespace zaltanix.video.events
{
    public struct EndedVideo : IMessageBusEvent
    {
    }

    public struct RewardedVideo : IMessageBusEvent
    {
    }

    public struct FailedVideo : IMessageBusEvent
    {
    }
}
