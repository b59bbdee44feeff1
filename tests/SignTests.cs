/*
 * Drives the sign-in window's three tabs: daily sign-in, daily tasks and achievements. Progress,
 * owned items and dates are seeded in PlayerPrefs or through SignWin's setters before the window
 * opens. Stored dates are moved back a day so that reopening the window counts as a new day.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignTests : GameTest
{
    /// <summary>
    /// Today minus one day in the default DateTime string form, the same form the tests write for
    /// today.
    /// </summary>
    private static readonly string yesterday = DateTime.Today.AddDays(-1).ToString();

    private static void OpenSignWin()
    {
        StartGame();
        Tap("SignBtn");
    }

    /// <summary>
    /// A day counts as signed only when both its black cover and its gou mark are active.
    /// </summary>
    private static bool Marked(int day)
    {
        Transform item = Window<SignWin>().transform.Find("UI/TabWin/Tab1/items/" + day);
        return item.Find("black").gameObject.activeSelf && item.Find("gou").gameObject.activeSelf;
    }

    [Fact]
    public void SignIn_PaysTheDayOnceAndMarksIt_UntilTomorrow()
    {
        OpenSignWin();
        Assert.Equal("\"Day 2\"", Shown("items/2/DayText"));
        Assert.Equal("\"100\"", Shown("items/2/coinText"));
        // With no earlier SIGN_DAY, signing pays day 1's 50 coins and sets SIGN_DAY to 1; both
        // sign buttons then hide and stay hidden when the window reopens the same day.
        Tap("Tab1/SignBtn");

        Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(1, PlayerPrefs.GetInt("SIGN_DAY"));
        Assert.True(Marked(1));
        Assert.False(Marked(2));
        Assert.Null(Shown("Tab1/SignBtn"));
        Assert.Null(Shown("Tab1/SignX2Btn"));
        Tap("CloseBtn");
        Tap("SignBtn");
        Assert.Null(Shown("Tab1/SignBtn"));
        Assert.True(Marked(1));
    }

    [Fact]
    public void SignX2_PaysTwiceAfterARewardedAd()
    {
        // A day-2 sign-in dated yesterday makes day 3 next; the 300 paid is twice the day's coins,
        // so day 3 alone pays 150.
        PlayerPrefs.SetInt("SIGN_DAY", 2);
        PlayerPrefs.SetString("SIGN_TIME", yesterday);
        OpenSignWin();
        Tap("SignX2Btn");

        Assert.Contains("Ads: rewarded video SighDouble played to its end", output.ToString());
        Assert.Equal(300, PlayerPrefs.GetInt("COINS"));
        Assert.True(Marked(3));
    }

    [Fact]
    public void SignIn_AfterDaySevenStartsAgainOnTheNextDayNotSigned()
    {
        PlayerPrefs.SetInt("SIGN_DAY", 7);
        PlayerPrefs.SetString("SIGN_TIME", DateTime.Today.ToString());
        OpenSignWin();
        Assert.True(Marked(7));
        Tap("CloseBtn");

        // With day 7 done and the date moved back a day, the cycle wraps to day 1, which pays 50
        // again.
        PlayerPrefs.SetString("SIGN_TIME", yesterday);
        Tap("SignBtn");
        Assert.False(Marked(1));
        Tap("Tab1/SignBtn");
        Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
        Assert.True(Marked(1));
        Assert.False(Marked(2));
    }

    [Fact]
    public void Tasks_ShowCappedProgress_ClaimOnceAtTheTarget_AndResetOnANewDay()
    {
        // Task 1 set to 5 reads 3/3, capped at its target, and task 4 at 60 of 200 fills 0.3 and
        // cannot yet be claimed.
        SignWin.SetTaskValue(1, 5);
        SignWin.SetTaskValue(4, 60);
        OpenSignWin();
        Assert.Equal("\"3/3\"", Shown("Tab2/1/Progress/ProgressText"));
        Assert.Equal("\"60/200\"", Shown("Tab2/4/Progress/ProgressText"));
        Assert.Equal("[Button, not interactable]", Shown("Tab2/4/ClaimBtn"));
        Assert.Equal(0.3f, Window<SignWin>().transform.Find("UI/TabWin/Tab2/4/Progress/FillAmount").GetComponent<Image>().fillAmount, 3);
        Tap("Tab2/4/ClaimBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("COINS"));
        // Claiming task 1 pays 50, and task 4 then reads 110, higher by the same 50 the claim
        // paid.
        Tap("Tab2/1/ClaimBtn");

        Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
        Assert.Null(Shown("Tab2/1/ClaimBtn"));
        Assert.Equal("\"Claimed\"", Shown("Tab2/1/ClaimedText"));
        Assert.Equal("\"110/200\"", Shown("Tab2/4/Progress/ProgressText"));

        Tap("CloseBtn");
        PlayerPrefs.SetString("TASK_TIME", yesterday);
        Tap("SignBtn");
        Assert.Equal("\"0/3\"", Shown("Tab2/1/Progress/ProgressText"));
        Assert.Equal("[Button, not interactable]", Shown("Tab2/1/ClaimBtn"));
        Assert.Null(Shown("Tab2/1/ClaimedText"));
    }

    [Fact]
    public void Achievements_ClaimAReachedTierAndMoveToTheNext_ClaimedAtGradeFour()
    {
        // Achievement 1 at 60 passes its first tier of 10 and shows 10/10; the three owned skins
        // and one owned ball fill achievements 7 and 8, and ACHIEVEMENT_GET_KEY_GRADE at 4 makes
        // achievement 3 show Claimed.
        SignWin.SetAchievementValue(1, 60);
        PlayerPrefs.SetInt("ACHIEVEMENT_GET_KEY_GRADE", 4);
        PlayerPrefs.SetInt("player01", 1);
        PlayerPrefs.SetInt("player02", 1);
        PlayerPrefs.SetInt("player03", 1);
        PlayerPrefs.SetInt("ball01", 1);
        OpenSignWin();
        Assert.Equal("\"Score 10 goals\"", Shown("Tab3/1/TitleText"));
        Assert.Equal("\"10/10\"", Shown("Tab3/1/Progress/ProgressText"));
        Assert.Equal("\"3/3\"", Shown("Tab3/7/Progress/ProgressText"));
        Assert.Equal("\"1/2\"", Shown("Tab3/8/Progress/ProgressText"));
        Assert.Null(Shown("Tab3/3/AchievementClaimBtn"));
        Assert.Equal("\"Claimed\"", Shown("Tab3/3/ClaimedText"));
        // Tier 1 pays 100 and raises the grade to 1, and the next tier of 50 goals for 200 is also
        // reached, so a second claim brings coins to 300 and leaves the following tier out of
        // reach at 60.
        Tap("Tab3/1/AchievementClaimBtn");

        Assert.Equal(100, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(1, SignWin.GetAchievementGrade(1));
        Assert.Equal("\"Score 50 goals\"", Shown("Tab3/1/TitleText"));
        Assert.Equal("\"200\"", Shown("Tab3/1/Reward/RewardText"));
        Assert.Equal("\"50/50\"", Shown("Tab3/1/Progress/ProgressText"));
        Tap("Tab3/1/AchievementClaimBtn");
        Assert.Equal(300, PlayerPrefs.GetInt("COINS"));
        Assert.Equal("[Button, not interactable]", Shown("Tab3/1/AchievementClaimBtn"));
    }

    [Fact]
    public void Tabs_ShowTheirPanelAndBadges_AndCloseBringsBackTheMainButtons()
    {
        // Signed today, so the sign tab shows no badge, while task 5 at 2 is claimable and badges
        // both the task tab and the main sign button.
        PlayerPrefs.SetString("SIGN_TIME", DateTime.Today.ToString());
        SignWin.SetTaskValue(5, 2);
        StartGame();
        Assert.True(GameUI2d.Instance.transform.Find("SignBtn/Tanhao").gameObject.activeSelf);
        Tap("SignBtn");
        Assert.Null(Shown("GameUI2d(Clone)/SkinBtn"));
        // A touch while the window is open leaves the game waiting instead of starting play.
        Kick();
        Assert.Equal(game.gameState.wait, game.Instance.State);
        Transform ui = Window<SignWin>().transform.Find("UI");
        Assert.False(ui.Find("TabBtn/Tab1/Tanhao").gameObject.activeSelf);
        Assert.True(ui.Find("TabBtn/Tab2/Tanhao").gameObject.activeSelf);
        Assert.False(ui.Find("TabBtn/Tab3/Tanhao").gameObject.activeSelf);

        // The chosen tab's panel moves to the origin, the others move to x 2000, and its label
        // grows from 30 to 36.
        Tap("TabBtn/Tab2");
        Assert.Equal("[Toggle on]", Shown("TabBtn/Tab2"));
        Assert.Equal("[Toggle off]", Shown("TabBtn/Tab1"));
        Assert.Equal(Vector3.zero, ui.Find("TabWin/Tab2").localPosition);
        Assert.Equal(new Vector3(2000, 0, 0), ui.Find("TabWin/Tab1").localPosition);
        Assert.Equal(36, ui.Find("TabBtn/Tab2/Tab2Label").GetComponent<Text>().fontSize);
        Assert.Equal(30, ui.Find("TabBtn/Tab1/Tab1Label").GetComponent<Text>().fontSize);

        // Claiming the only claimable task clears the task tab's badge, and after closing, the
        // main button's badge as well.
        Tap("Tab2/5/ClaimBtn");
        Assert.False(ui.Find("TabBtn/Tab2/Tanhao").gameObject.activeSelf);
        Tap("CloseBtn");
        Assert.Equal("[Button]", Shown("GameUI2d(Clone)/SkinBtn"));
        Assert.False(GameUI2d.Instance.transform.Find("SignBtn/Tanhao").gameObject.activeSelf);
    }
}
