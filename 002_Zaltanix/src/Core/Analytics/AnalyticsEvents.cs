using System.Collections.Generic;

namespace Zaltanix.Core.Analytics
{
    /// <summary>
    /// A named game design event under a path of categories, with an optional value.
    /// </summary>
    public class DesignEvent : IEvent
    {
        public DesignEvent(string name, Dictionary<string, string> parameters = null, IEnumerable<string> debugTags = null, float? value = null)
        {
            Name = name;
            Parameters = parameters;
            Categories = debugTags;
            Value = value;
        }

        public DesignEvent(string name, IEnumerable<string> parameters) : this(name, null, parameters)
        {
        }

        public string Name { get; private set; }
        public Dictionary<string, string> Parameters { get; private set; }
        public IEnumerable<string> Categories { get; private set; }
        public float? Value { get; private set; }
    }

    /// <summary>
    /// A real money purchase.
    /// </summary>
    public class BusinessEvent : IEvent
    {
        public BusinessEvent(string itemType, string itemId, float price, string localizedPrice, string currency, string screen, string receipt, string signature)
        {
            ItemType = itemType;
            ItemId = itemId;
            Price = price;
            Currency = currency;
            Screen = screen;
            Receipt = receipt;
            Signature = signature;
        }

        public string ItemType { get; private set; }
        public string ItemId { get; private set; }
        public float Price { get; private set; }
        public string Currency { get; private set; }
        public string Screen { get; private set; }
        public string Receipt { get; private set; }
        public string Signature { get; private set; }
    }

    /// <summary>
    /// A purchase the player started.
    /// </summary>
    public class CheckoutInitiatedEvent : IEvent
    {
        public CheckoutInitiatedEvent(string itemType, string itemId, float price, string currency)
        {
            ItemType = itemType;
            ItemId = itemId;
            Price = price;
            Currency = currency;
        }

        public string ItemType { get; private set; }
        public string ItemId { get; private set; }
        public float Price { get; private set; }
        public string Currency { get; private set; }
    }

    /// <summary>
    /// An amount of a resource gained (Addition) or spent (Substraction) on an item.
    /// </summary>
    public class ResourceEvent : IEvent
    {
        public enum EType
        {
            Addition,
            Substraction
        }

        public ResourceEvent(EType operationType, string itemType, string itemId, int resourceAmount, string resourceType)
        {
            OperationType = operationType;
            ItemType = itemType;
            ItemId = itemId;
            ResourceAmount = resourceAmount;
            ResourceType = resourceType;
        }

        public EType OperationType { get; private set; }
        public string ItemType { get; private set; }
        public string ItemId { get; private set; }
        public int ResourceAmount { get; private set; }
        public string ResourceType { get; private set; }
    }

    public class ErrorEvent : IEvent
    {
        public enum ESeverity
        {
            Critical,
            Debug,
            Error,
            Info,
            Warning
        }

        public ErrorEvent(string name, ESeverity severity, string message)
        {
            Name = name;
            Severity = severity;
            Message = message;
        }

        public string Name { get; private set; }
        public ESeverity Severity { get; private set; }
        public string Message { get; set; }
    }

    public class VideoAdEvent : IEvent
    {
        public enum VIDEO_AD_EVENT_ACTION
        {
            Saw,
            Available,
            NoVideos,
            MaxVideos,
            Cancelled,
            ERROR
        }

        public readonly VIDEO_AD_EVENT_ACTION action;
        public readonly string zone;
        public readonly string adProvider;

        public VideoAdEvent(VIDEO_AD_EVENT_ACTION action, string zone = null, string adProvider = null)
        {
            this.action = action;
            this.zone = zone;
            this.adProvider = adProvider;
        }

        public string Name { get { return "Video"; } }
    }

    public class TutorialCompletionEvent : IEvent
    {
        public TutorialCompletionEvent(string tutorialId)
        {
            TutorialId = tutorialId;
        }

        public string TutorialId { get; private set; }
    }
}
