// Stand-in for the ad network SDK that TpTTAd drives: every load succeeds, and a rewarded video
// plays to its end, and its end is reported on the next frame of the engine stand-in, as a phone's
// ad network reports it after the video closes.
using System;

public static class AdNetwork
{
    public static void Load(string adType, Action<bool> onLoaded)
    {
        Console.WriteLine("Ads: " + adType + " loaded");
        onLoaded(true);
    }

    public static void ShowRewardVideo(string placement, Action<bool> onClosed)
    {
        UnityEngine.Engine.nextFrame.Add(() =>
        {
            Console.WriteLine("Ads: rewarded video " + placement + " played to its end");
            onClosed(true);
        });
    }
}
