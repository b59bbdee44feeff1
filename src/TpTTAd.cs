using System;
using UnityEngine;

/// <summary>
/// The game's side of the ad network: loads the ads and plays rewarded videos.
/// </summary>
public class TpTTAd
{
    private static TpTTAd m_Ad;

    private TpTTAd()
    {

    }

    public static TpTTAd GetInstance()
    {
        if (m_Ad == null)
        {
            m_Ad = new TpTTAd();
        }
        return m_Ad;
    }

    public void LoadFullScreenVideoAd()
    {
        AdNetwork.Load("FullScreenVideo", (loaded) => { Debug.Log("FullScreenVideoAd loaded: " + loaded); });
    }

    public void LoadNativeBannerAd()
    {
        AdNetwork.Load("NativeBanner", (loaded) => { Debug.Log("NativeBannerAd loaded: " + loaded); });
    }

    public void LoadRewardAd()
    {
        AdNetwork.Load("RewardVideo", (loaded) => { Debug.Log("RewardAd loaded: " + loaded); });
    }

    /// <summary>
    /// onReward runs only when the video ran to its end, which counts toward task and achievement 5.
    /// </summary>
    public void ShowRewardAd(string name, Action onReward)
    {
        AdNetwork.ShowRewardVideo(name, (finished) =>
        {
            if (!finished)
            {
                return;
            }
            SignWin.SetTaskValue(5, SignWin.GetTaskValue(5) + 1);
            SignWin.SetAchievementValue(5, SignWin.GetAchievementValue(5) + 1);
            CommenApi.LogEventWatchAD();
            if (onReward != null)
            {
                onReward();
            }
        });
    }
}
