/*
 * On Start, starts the TalkingData analytics and tracking SDKs and registers an anonymous account
 * keyed by the device's unique identifier. It then asks TpTTAd to preload full-screen video,
 * native banner and reward ads.
 */
using UnityEngine;

public class TpTalkingData : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.Log("Unity SDK  init begin ");
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_GA_APP_ID", "toutiao");
        Tracking.Instance.init("YOUR_TRACKING_APP_KEY", "toutiao");
        Debug.Log("Unity SDK  init completed ");
        TDGAAccount account
      = TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);
        account.SetAccountType(AccountType.ANONYMOUS);

        TpTTAd.GetInstance().LoadFullScreenVideoAd();
        TpTTAd.GetInstance().LoadNativeBannerAd();
        TpTTAd.GetInstance().LoadRewardAd();
        
    }
    // Update is called once per frame
    void Update()
    {

    }

}
