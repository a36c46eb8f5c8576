// Stand-in for the Vungle SDK's Unity plug-in (Vungle, AdFinishedEventArgs), with the members that
// Vungle_Reward calls. init answers on a later frame; a load of a non-empty placement id makes it
// playable on a later frame, an empty one is not playable; a played ad starts and finishes as a
// completed view.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    static readonly HashSet<string> playable = new HashSet<string>();

    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onLogEvent;
    public static event Action onInitializeEvent;

    public static void init(string appId, string[] placements)
    {
        SdkCallbacks.Later(() =>
        {
            onLogEvent?.Invoke("initialized " + appId);
            onInitializeEvent?.Invoke();
        });
    }

    public static void loadAd(string placementId)
    {
        SdkCallbacks.Load(placementId, () =>
        {
            playable.Add(placementId);
            adPlayableEvent?.Invoke(placementId, true);
        }, error =>
        {
            onLogEvent?.Invoke(error);
            adPlayableEvent?.Invoke(placementId, false);
        });
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return playable.Contains(placementId);
    }

    public static void playAd(string placementId)
    {
        if (!playable.Remove(placementId)) return;
        SdkCallbacks.Later(() =>
        {
            onAdStartedEvent?.Invoke(placementId);
            onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
        });
    }
}
