// Stand-in for the Vungle video-advert plug-in: no advert is ever available here, so none plays and no event fires.
using System;

public static class Vungle
{
    public static event Action onAdStartedEvent;
    public static event Action onAdEndedEvent;
    public static event Action onCachedAdAvailableEvent;

    public static void init(string androidAppId, string iosAppId) { }
    public static bool isAdvertAvailable() { return false; }
    public static void playAd(bool incentivized, string user) { }
}
