/*
 * Exercises the skin and ball shops through named taps, checking PlayerPrefs, the host's screen
 * lines and the live scene. Coins and owned items are seeded in PlayerPrefs before StartGame
 * builds the scene. A purchase must lower COINS by the price shown on the buy button, set the
 * item's key to 1 and wear the item, and closing a shop respawns the worn player or ball.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The shop window is taken to be the last child of the 2D UI root, which holds only while the
    /// shop is the window opened most recently.
    /// </summary>
    private static Transform Shop
    {
        get { return GameUI2d.Instance.transform.GetChild(GameUI2d.Instance.transform.childCount - 1); }
    }

    [Fact]
    public void Skins_WornIsSelected_UnownedPreviews_BuyIsPricedAndChecked_CloseRespawns()
    {
        // 1000 coins is below player09's price of 1500, so its buy button starts disabled, while
        // player08 is owned and worn.
        PlayerPrefs.SetInt("COINS", 1000);
        PlayerPrefs.SetInt("player08", 1);
        PlayerPrefs.SetString("CURRENT_PLAYER", "player08");
        StartGame();
        Tap("SkinBtn");
        Assert.Null(Shown("GameUI2d(Clone)/SignBtn"));
        Assert.Equal("[Toggle on]", Shown("0/player08"));
        Assert.Contains("Animation: player plays tiaowu", output.ToString());
        Assert.Null(Shown("CoinBuyBtn"));

        // Selecting an unowned skin only previews it: CURRENT_PLAYER stays player08, and a tap on
        // the disabled buy button changes neither the coins nor ownership.
        Tap("player09");
        Assert.Equal("player08", PlayerPrefs.GetString("CURRENT_PLAYER"));
        Assert.Equal("[Button, not interactable]", Shown("CoinBuyBtn"));
        Assert.Equal("\"1500\"", Shown("CoinBuyBtnText"));
        Tap("CoinBuyBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("player09"));
        Assert.Equal(1000, PlayerPrefs.GetInt("COINS"));

        Tap("player14");
        Tap("player16");
        Tap("player02");
        Assert.Null(Shown("CoinBuyBtn"));
        Tap("player09");
        // COINS is raised while the window is open, so another skin and then player09 are selected
        // again to have the buy button checked against the new balance of 2000.
        PlayerPrefs.SetInt("COINS", 2000);
        Tap("player08");
        Tap("player09");
        Assert.Equal("[Button]", Shown("CoinBuyBtn"));
        // 2000 minus the 1500 price leaves 500, and the same tap owns and wears player09 and hides
        // the buy button.
        Tap("CoinBuyBtn");
        Assert.Equal(500, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(1, PlayerPrefs.GetInt("player09"));
        Assert.Equal("player09", PlayerPrefs.GetString("CURRENT_PLAYER"));
        Assert.Equal("\"500\"", Shown("SkinWin(Clone)/Coins/coinsText"));
        Assert.Null(Shown("CoinBuyBtn"));

        // Closing respawns the game's player under the worn skin's name and brings back the main
        // skin button.
        Tap("CloseBtn");
        Assert.Equal("player09", game.Instance.player.name);
        Assert.Equal("[Button]", Shown("GameUI2d(Clone)/SkinBtn"));
    }

    [Fact]
    public void Skins_ATabTurnsThePageAndThePageDecidesTheButtons_LockedGiftSkinsShowBlack()
    {
        StartGame();
        Tap("SkinBtn");
        // The gift skin player03 on page 1 is locked and drawn black, while player09 on page 0,
        // though not owned either, stays white.
        Assert.Equal(Color.black, Shop.Find("UI/TabWin/ScrollView/Content/1/player03/skin").GetComponent<Image>().color);
        Assert.Equal(Color.white, Shop.Find("UI/TabWin/ScrollView/Content/0/player09/skin").GetComponent<Image>().color);
        Tap("TabBtn/1");

        Assert.Equal("[Toggle on]", Shown("TabBtn/1"));
        Assert.Equal("[Toggle off]", Shown("TabBtn/0"));
        Assert.Equal(-750, Shop.Find("UI/TabWin/ScrollView/Content").localPosition.x);
        Assert.Null(Shown("AddCoinBtn"));
        Tap("player03");
        Assert.Null(Shown("CoinBuyBtn"));
        Assert.Equal("player01", PlayerPrefs.GetString("CURRENT_PLAYER", "player01"));
        Tap("TabBtn/0");
        Assert.Equal("[Button]", Shown("AddCoinBtn"));
        Transform preview = Shop.Find("UI/player");
        Tap("player01");
        Assert.NotSame(preview, Shop.Find("UI/player"));
        Assert.Equal("[Toggle on]", Shown("0/player01"));
        Assert.Equal("[Toggle off]", Shown("1/player03"));
        Assert.Equal("[Toggle on]", Shown("TabBtn/0"));
    }

    [Fact]
    public void Balls_PreviewSpinning_BuyAndWear_CloseRespawnsTheBall_MoreShowsATip()
    {
        PlayerPrefs.SetInt("COINS", 2500);
        StartGame();
        Tap("BallBtn");
        Assert.Equal("[Toggle on]", Shown("0/ball01"));
        Tap("ball06");
        Transform preview = Shop.Find("UI/ball");
        Host.Wait(1f);
        // The preview turns about 90 degrees in one second of host time, and the range allows for
        // uneven frame steps.
        Assert.InRange(preview.localEulerAngles.y, 85, 95);
        Assert.Equal("ball01", PlayerPrefs.GetString("CURRENT_BALL"));
        Assert.Equal("\"2000\"", Shown("CoinBuyBtnText"));
        Tap("CoinBuyBtn");

        Assert.Equal(500, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(1, PlayerPrefs.GetInt("ball06"));
        Assert.Equal("ball06", PlayerPrefs.GetString("CURRENT_BALL"));
        Tap("ball08");
        Assert.Equal("[Button, not interactable]", Shown("CoinBuyBtn"));
        Tap("MoreBtn");
        Assert.Equal("\"More balls are coming soon\"", Shown("TipsText"));
        Tap("BallWin(Clone)/CloseBtn");
        Assert.Equal("ball06", game.Instance.ball.name);
        Assert.Equal("[Button]", Shown("GameUI2d(Clone)/BallBtn"));
    }

    [Fact]
    public void AddCoin_InEitherShopPaysThreeHundredAfterAnAdAndRefreshesTheBuyButton()
    {
        // 1300 is 200 short of player09's 1500; one 300-coin grant makes it 1600 and enables the
        // buy button without reselecting the skin.
        PlayerPrefs.SetInt("COINS", 1300);
        StartGame();
        Tap("SkinBtn");
        Tap("player09");
        Assert.Equal("[Button, not interactable]", Shown("CoinBuyBtn"));
        Tap("AddCoinBtn");
        Assert.Equal(1600, PlayerPrefs.GetInt("COINS"));
        Assert.Equal("\"1600\"", Shown("SkinWin(Clone)/Coins/coinsText"));
        Assert.Equal("[Button]", Shown("CoinBuyBtn"));

        Tap("CloseBtn");
        Tap("BallBtn");
        Tap("AddCoinBtn");
        Assert.Equal(1900, PlayerPrefs.GetInt("COINS"));
        Assert.Equal("\"1900\"", Shown("BallWin(Clone)/Coins/coinsText"));
        Assert.Equal(2, SignWin.GetTaskValue(5));
    }
}
