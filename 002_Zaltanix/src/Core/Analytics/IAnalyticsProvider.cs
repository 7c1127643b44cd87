namespace Zaltanix.Core.Analytics
{
    /// <summary>
    /// An analytics service the game sends its events to.
    /// </summary>
    public interface IAnalyticsProvider
    {
        void Initialize();
        void SetUserId(string userId);
        void SetCurrencyCode(string currencyCode);
        void Resume();
        bool SendEvent(IEvent analyticsEvent);
    }

    /// <summary>
    /// An analytics event.
    /// </summary>
    public interface IEvent
    {
    }
}
