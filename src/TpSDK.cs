/*
 * Wraps the Android activity for native calls. GetInstance lazily creates the single instance and
 * looks up UnityPlayer's currentActivity, and the other methods call Java methods on that activity
 * by name. The static activity reference is set only there, so GetInstance must run before any
 * call.
 */
using UnityEngine;

public class TpSDK
{
    private static TpSDK m_SDK;
    private static AndroidJavaClass jc;
    private static AndroidJavaObject jo;
    private static string m_android_api = "com.unity3d.player.UnityPlayer";

    private TpSDK()
    {

    }

    public static TpSDK GetInstance()
    {
        if (m_SDK == null)
        {
            m_SDK = new TpSDK();
            jc = new AndroidJavaClass(m_android_api);
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return m_SDK;
    }

    public string GetDeviceName()
    {
        return jo.Call<string>("GetDeviceName");
    }

    public void ShowToast(string text)
    {
        jo.Call("ShowToast", text);
    }

    public void StartVibrator(long n)
    {
        // The pattern waits 0 ms, then vibrates for n ms; a repeat index of -1 plays it once.
        long[] pattern = { 0, n };
        jo.Call("StartVibrator", pattern, -1);
    }
    public void GotoStorebuy(string productId, string url, string data, string rebuy)
    {
        Debug.Log("Sam GotoStorebuy ");
        jo.Call("googlePurchase", productId, url, data);
    }

    public void Send_Score(long score)
    {
    }

    public void Show_Leaderboard()
    {
    }

    public bool checkPlayServices()
    {
        return true;
    }

    public void OpenPingjia()
    {
        jo.Call("rateNow");
    }
}
