/*
 * Checks the game's helper layer one call at a time against the stub engine and the recording
 * services. It covers the TpSDK phone bridge, CommenApi's device, screen, hierarchy, fade, tip,
 * coin and analytics helpers, and the ConfigMsg tables read from the shipped Resources files.
 * Results are read from the captured console output, PlayerPrefs, the open windows and the
 * recorded TalkingDataGA and Tracking calls.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ApiTests : GameTest
{
    [Fact]
    public void TpSDK_ReachesThePhoneThroughTheActivity_AndTheStoreGrantsNothing()
    {
        TpSDK sdk = TpSDK.GetInstance();
        // The device name comes back as this machine's DNS host name.
        Assert.Equal(System.Net.Dns.GetHostName(), sdk.GetDeviceName());
        sdk.ShowToast("hello");
        sdk.StartVibrator(200);
        sdk.GotoStorebuy("no_ads", "url", "data", "1");
        sdk.OpenPingjia();

        string printed = output.ToString();
        Assert.Contains("Toast: hello", printed);
        Assert.Contains("Vibrator: pattern {0, 200}, repeat -1", printed);
        // A store purchase only logs here, so the BUY_NO_AD pref checked below stays at 0.
        Assert.Contains("Billing: no_ads not paid, nothing granted", printed);
        Assert.Contains("Store: the rating page would open", printed);
        Assert.Equal(0, PlayerPrefs.GetInt("BUY_NO_AD"));
    }

    [Fact]
    public void EvaluateRow_AsksForARatingAfterTheWin()
    {
        // Row 4 has Evaluate set to 1 (see ConfigMsg_ReadsTheShippedData); the rating prompt is
        // not printed on the win itself, but it is printed within 0.4 seconds of it.
        StartGame(4);
        Kick();
        Hit("target");
        Assert.DoesNotContain("Store:", output.ToString());
        Host.Wait(0.4f);
        Assert.Contains("Store: the rating page would open", output.ToString());
    }

    [Fact]
    public void Vibrate_UnlessSwitchedOff()
    {
        CommenApi.Vibrate();
        Assert.Contains("Handheld: vibrate", output.ToString());
        output.GetStringBuilder().Clear();
        // Setting VIBRATE to 0 silences the call completely, so the cleared output stays empty.
        PlayerPrefs.SetInt("VIBRATE", 0);
        CommenApi.Vibrate();
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void GetTransformScale_KeepsNarrowScreensAndShrinksWideOnes()
    {
        Screen.SetResolution(720, 1600, true);
        // 720 by 1600 keeps scale one; for 1536 by 2048 the expected x is 2048 × 750 / 1536 / 1334
        // = 1000 / 1334 ≈ 0.7496, checked to four places.
        Assert.Equal(Vector3.one, CommenApi.GetTransformScale());
        Screen.SetResolution(1536, 2048, true);
        Assert.Equal(2048 * 750f / 1536 / 1334, CommenApi.GetTransformScale().x, 4);
    }

    [Fact]
    public void GetLookAtEuler_GivesYawAndPitch_AndNoRotationForEqualPoints()
    {
        // From (1,0,1) to (2,0,2) the direction is (1,0,1), a 45 degree yaw; toward (0,1,1) the
        // pitch is 45 degrees written as 315; equal points give the zero vector.
        Assert.Equal(new Vector3(0, 45, 0), CommenApi.GetLookAtEuler(new Vector3(1, 0, 1), new Vector3(2, 0, 2)));
        Assert.Equal(new Vector3(315, 0, 0), CommenApi.GetLookAtEuler(Vector3.zero, new Vector3(0, 1, 1)));
        Assert.Equal(Vector3.zero, CommenApi.GetLookAtEuler(Vector3.one, Vector3.one));
    }

    [Fact]
    public void FindChildAddChildAndSetLayer_ReachInactiveChildren()
    {
        GameObject root = new GameObject("root");
        root.transform.position = new Vector3(10, 0, 0);
        root.transform.localScale = new Vector3(2, 2, 2);
        // The root is at x 10 with scale 2 and the new child sits at world zero, so its local x is
        // (0 - 10) / 2 = -5, as asserted below; a null parent gives no child at all.
        Transform a = CommenApi.AddChildObj("a", root.transform);
        Transform b = CommenApi.AddChildObj("b", a);
        b.gameObject.SetActive(false);
        b.gameObject.tag = "target";

        Assert.Null(CommenApi.AddChildObj("c", null));
        Assert.Equal(Vector3.zero, a.position);
        Assert.Equal(new Vector3(-5, 0, 0), a.localPosition);
        // Both searches reach b although it is inactive, and a name search also matches the start
        // transform itself.
        Assert.Same(b, CommenApi.FindChildWithTag("target", root.transform));
        Assert.Same(b, CommenApi.FindChildWithName("b", root.transform));
        Assert.Same(root.transform, CommenApi.FindChildWithName("root", root.transform));
        Assert.Null(CommenApi.FindChildWithName("missing", root.transform));
        Assert.Null(CommenApi.FindChildWithTag("target", null));
        // The layer reaches down to the inactive grandchild too.
        CommenApi.SetLayer(root.transform, 5);
        Assert.Equal(5, b.gameObject.layer);
    }

    [Fact]
    public void DoFade_FadesActiveGraphicsAndCallsBackOnce()
    {
        GameObject go = new GameObject("panel");
        Text shown = CommenApi.AddChildObj("shown", go.transform).gameObject.AddComponent<Text>();
        go.AddComponent<Image>();
        Text hidden = CommenApi.AddChildObj("hidden", go.transform).gameObject.AddComponent<Text>();
        hidden.gameObject.SetActive(false);
        int calls = 0;
        // The callback has not fired after 0.6 seconds and has fired exactly once by 0.8; the
        // inactive child keeps full alpha, while the active Text and the panel's Image end at 0.
        CommenApi.DoFade(go, 0, 0.5f, 0.2f, () => calls++);
        Host.Wait(0.6f);
        Assert.Equal(0, calls);
        Assert.True(shown.color.a > 0);
        Host.Wait(0.2f);

        Assert.Equal(1, calls);
        Assert.Equal(0, shown.color.a);
        Assert.Equal(0, go.GetComponent<Image>().color.a);
        Assert.Equal(1, hidden.color.a);
    }

    [Fact]
    public void ShowTips_IgnoresEmptyText_AndShowsATipForOneSecond()
    {
        StartGame();
        // Empty text opens no TipsWin, even a frame later.
        CommenApi.ShowTips("");
        Host.Frame();
        Assert.Null(Window<TipsWin>());
        CommenApi.ShowTips("hello");
        Host.Frame();

        Assert.Equal("\"hello\"", Shown("TipsText"));
        // A tip sits 200 units up and is gone once one second has passed.
        Assert.Equal(new Vector3(0, 200, 0), Window<TipsWin>().transform.localPosition);
        Host.Wait(1f);
        Assert.Null(Window<TipsWin>());
    }

    [Fact]
    public void UpdateCoins_CountsOnlyGainsTowardTaskAndAchievementFour()
    {
        // COINS takes both changes (10 - 4 = 6), but task and achievement 4 add only the gain of
        // 10.
        CommenApi.UpdateCoins(10);
        CommenApi.UpdateCoins(-4);

        Assert.Equal(6, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(10, SignWin.GetTaskValue(4));
        Assert.Equal(10, SignWin.GetAchievementValue(4));
    }

    [Fact]
    public void LogEvents_SendTheirSplitEvents()
    {
        // A negative level logs nothing at all.
        CommenApi.LogEventLevelPass(-1);
        Assert.Empty(TalkingDataGA.Calls);
        Assert.Empty(Tracking.Calls);
        CommenApi.LogEventLevelPass(3);
        CommenApi.LogEventProcessFeedback("关卡与任务结果", "0");
        CommenApi.LogEventProcessFeedback("关卡与任务结果", "1");
        CommenApi.LogEventProcessFeedback("主动广告结果", "0");
        CommenApi.LogEventProcessFeedback("主动广告结果", "2");
        CommenApi.LogEventProcessFeedback("其他", "0");
        CommenApi.LogEventADLoadRate("拉取自动广告", "0");
        CommenApi.LogEventADLoadRate("拉取自动广告", "1");
        CommenApi.LogEventADLoadRate("拉取主动广告", "0");
        CommenApi.LogEventADLoadRate("拉取主动广告", "1");
        CommenApi.LogEventADLoadRate("其他", "0");

        // The eleven log calls give eleven TalkingData events in call order but only nine Tracking
        // events, numbered 4 to 12.
        Assert.Equal(new[] { 4, 5, 6, 7, 8, 9, 10, 11, 12 }.Select(n => "setEvent event_" + n), Tracking.Calls);
        Assert.Equal("OnEvent 大关通关 LevelPass=3", TalkingDataGA.Calls[0]);
        Assert.Equal("OnEvent 其他 Feedback=0", TalkingDataGA.Calls[5]);
        Assert.Equal(11, TalkingDataGA.Calls.Count);
    }

    [Fact]
    public void ConfigMsg_ReadsTheShippedData()
    {
        // Row 4's stages and places and the max id of 6 come from the shipped Resources data;
        // unknown ids, types and scenes give null or 0.
        ConfigMsg.GameLevelData row = ConfigMsg.Instance.GetLevelDataById(4);
        Assert.Equal(new[] { "stage01", "stage02" }, row.Stage);
        Assert.Equal(new[] { 10, 30 }, row.StagePlace);
        Assert.Equal(1, row.Evaluate);
        Assert.Equal(6, ConfigMsg.Instance.GetMaxLevelId());
        Assert.Null(ConfigMsg.Instance.GetLevelDataById(99));
        Assert.Null(ConfigMsg.Instance.GetTaskDataByType(6));
        Assert.Equal(0, ConfigMsg.Instance.GetRandSceneCount("nowhere"));
        Assert.Equal(3, ConfigMsg.Instance.GetRandSceneCount("stage02"));
        // Counts 4 and 9 land on the same achievement entry for type 2, while 0 reaches none.
        Assert.Same(ConfigMsg.Instance.GetAchievementData(2, 4), ConfigMsg.Instance.GetAchievementData(2, 9));
        Assert.Null(ConfigMsg.Instance.GetAchievementData(2, 0));
        // The tips file is chosen by the current language, and the tip must be one of its
        // comma-separated entries.
        string tips = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources",
            LocalizationManager.Instance.language == "English" ? "tipsData_en.txt" : "tipsData.txt"));
        Assert.Contains(ConfigMsg.Instance.GetTipsText(), tips.Split(','));
    }
}
