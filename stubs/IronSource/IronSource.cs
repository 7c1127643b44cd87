// Stand-in for the IronSource ads service (global IronSource, IronSourceEvents, IronSourceConfig, IronSourceError, IronSourcePlacement):
// after init a rewarded video is available; showing it plays for a second of game time on the frame loop and reports opened, started,
// ended, rewarded and closed.
using System;
using System.Collections;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public const float VideoSeconds = 1f;
    bool _initialized;
    string _userId;

    public void init(string appKey)
    {
        _initialized = true;
        IronSourceEvents.ForgetDestroyed();
        Debug.Log("#IronSource# init " + appKey);
        IronSourceRunner.Run(Available());
    }

    IEnumerator Available()
    {
        yield return null;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(true);
    }

    public bool isRewardedVideoAvailable() => _initialized;
    public void setUserId(string userId) => _userId = userId;
    public void reportAppStarted() { }
    public void shouldTrackNetworkState(bool track) { }
    public void setAdaptersDebug(bool enabled) { }
    public void validateIntegration() => Debug.Log("#IronSource# integration valid (stand-in), user " + _userId);
    public void onApplicationPause(bool isPaused) { }

    public void showRewardedVideo()
    {
        if (!_initialized) { IronSourceEvents.onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ads to show")); return; }
        IronSourceRunner.Run(Play());
    }

    IEnumerator Play()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
        yield return new WaitForSeconds(VideoSeconds);
        IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();
    public void setClientSideCallbacks(bool status) { }
}

public class IronSourceError
{
    readonly int _code;
    readonly string _description;
    public IronSourceError(int errorCode, string errorDescription) { _code = errorCode; _description = errorDescription; }
    public int getErrorCode() => _code;
    public override string ToString() => _code + " : " + _description;
}

public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
    public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent, onRewardedVideoAdClosedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;

    internal static void Reset()
    {
        onRewardedVideoAdOpenedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAdRewardedEvent = null; onRewardedVideoAdShowFailedEvent = null; onRewardedVideoAvailabilityChangedEvent = null;
    }

    // A restart leaves the handlers of destroyed objects behind (PlayerLoop.Reset clears them all); init drops them.
    internal static void ForgetDestroyed()
    {
        onRewardedVideoAdOpenedEvent = UnityEngine.Object.Live(onRewardedVideoAdOpenedEvent); onRewardedVideoAdStartedEvent = UnityEngine.Object.Live(onRewardedVideoAdStartedEvent);
        onRewardedVideoAdEndedEvent = UnityEngine.Object.Live(onRewardedVideoAdEndedEvent); onRewardedVideoAdClosedEvent = UnityEngine.Object.Live(onRewardedVideoAdClosedEvent);
        onRewardedVideoAdRewardedEvent = UnityEngine.Object.Live(onRewardedVideoAdRewardedEvent); onRewardedVideoAdShowFailedEvent = UnityEngine.Object.Live(onRewardedVideoAdShowFailedEvent);
        onRewardedVideoAvailabilityChangedEvent = UnityEngine.Object.Live(onRewardedVideoAvailabilityChangedEvent);
    }
}

class IronSourceRunner : MonoBehaviour
{
    static IronSourceRunner _instance;

    public static void Run(IEnumerator routine)
    {
        if (_instance == null)
        {
            var go = new GameObject("IronSource");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<IronSourceRunner>();
        }
        _instance.StartCoroutine(routine);
    }
}
