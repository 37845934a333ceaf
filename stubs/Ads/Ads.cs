// Stand-in for a rewarded-ad service: no ad SDK is in the first commit, so an ad shows nothing and is reported watched.
using System;

public static class Ads
{
    public static void ShowRewardedAd(Action onWatched) => onWatched?.Invoke();
}
