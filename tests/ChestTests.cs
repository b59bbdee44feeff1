/*
 * Plays a level to a win through the Host commands, then checks the chest window (BoxWin) and the
 * gift window (GiftWin) that can follow the claim. Each test seeds PlayerPrefs first, mainly
 * KEYCOUNT and owned skins, then drives taps, hits and waits. Results are read back from
 * PlayerPrefs, game.Instance, SignWin counters, the shown screen and the captured console output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChestTests : GameTest
{
    /// <summary>
    /// A win holding three keys: ClaimBtn on SuccessWin opens BoxWin after the coin effect.
    /// </summary>
    private static void OpenChest(int levelId)
    {
        PlayerPrefs.SetInt("KEYCOUNT", 3);
        StartGame(levelId);
        Kick();
        Hit("target");
        Tap("ClaimBtn");
        // At 0.02 s a frame, 1.2 s runs 60 frames, enough for the coin effect after the claim.
        Host.Wait(1.2f);
    }

    private int Coins
    {
        get { return PlayerPrefs.GetInt("COINS"); }
    }

    [Fact]
    public void AWinWithThreeKeys_OpensTheChestAfterTheCoinEffect()
    {
        // The test starts with two keys, so the three keys this win needs must come from the "key"
        // hit during the kick.
        PlayerPrefs.SetInt("KEYCOUNT", 2);
        StartGame();
        Kick();
        Hit("key");
        Hit("target");
        Tap("ClaimBtn");
        // Right after the claim there is no chest yet; it appears only after the wait below.
        Assert.Null(Window<BoxWin>());
        Host.Wait(1.2f);

        Assert.NotNull(Window<BoxWin>());
        Assert.Null(Window<SuccessWin>());
        Assert.Equal(1, game.Instance.leveldata.Id);
    }

    [Fact]
    public void Chest_ShowsItsBoxesThenTakesClicksOnlyAfterTheShuffle()
    {
        OpenChest(1);
        Assert.Equal("\"100\"", Shown("box2/Coins/RewardCoinsText"));
        Assert.True(Window<BoxWin>().transform.Find("Boxs/box1/Skin").gameObject.activeSelf);
        Assert.Null(Shown("box1/BoxBtn"));
        // 1.5 s is 75 frames; only then are the box buttons shown and the box2 coin label hidden.
        Host.Wait(1.5f);
        Assert.Equal("[Button]", Shown("box1/BoxBtn"));
        Assert.Null(Shown("box2/Coins/RewardCoinsText"));
        Tap("BoxBtn");
        // This first tap leaves KEYCOUNT at 3; the tap on box5 after a further 2 s spends one,
        // bringing it to 2.
        Assert.Equal(3, PlayerPrefs.GetInt("KEYCOUNT"));

        Host.Wait(2f);
        int before = Coins;
        Tap("box5/BoxBtn");
        Assert.Equal(2, PlayerPrefs.GetInt("KEYCOUNT"));
        Assert.Null(Shown("box5/BoxBtn"));
        bool skin = PlayerPrefs.GetString("CURRENT_PLAYER", "player01") != "player01";
        Assert.True(skin || ConfigMsg.Instance.BoxCoins.Skip(1).Contains(Coins - before));
        // The task-4 counter sits 20 above the coins this box paid, or at 20 when it paid a skin.
        Assert.Equal(skin ? 0 : Coins - before, SignWin.GetTaskValue(4) - 20);
    }

    [Fact]
    public void Chest_KeysRunOut_AdGivesThreeMore_AndAllNineBoxesPayEveryCoinBoxAndTheSkin()
    {
        foreach (string skin in ConfigMsg.Instance.BoxSkins.Skip(1))
        {
            PlayerPrefs.SetInt(skin, 1);
        }
        OpenChest(1);
        int before = Coins;
        Host.Wait(3.5f);
        // Nine boxes in three sets of three taps; after each of the first two sets a fourth tap
        // pays nothing, NOBtn shows after 3 s, and ADBtn restores three keys.
        for (int set = 0; set < 3; set++)
        {
            for (int i = 0; i < 3; i++)
            {
                Tap("BoxBtn");
            }
            if (set < 2)
            {
                Assert.Equal("[Button]", Shown("ADBtn"));
                Assert.Null(Shown("BoxWin(Clone)/NOBtn"));
                int paid = Coins;
                Tap("BoxBtn");
                Assert.Equal(paid, Coins);
                Host.Wait(3f);
                Assert.Equal("[Button]", Shown("BoxWin(Clone)/NOBtn"));
                Tap("ADBtn");
                Assert.Equal(3, PlayerPrefs.GetInt("KEYCOUNT"));
                Assert.Null(Shown("ADBtn"));
                Assert.Null(Shown("BoxWin(Clone)/NOBtn"));
            }
        }

        Assert.Equal(ConfigMsg.Instance.BoxCoins.Skip(1).Sum(), Coins - before);
        Assert.Equal(1, PlayerPrefs.GetInt("player05"));
        Assert.Equal("player05", PlayerPrefs.GetString("CURRENT_PLAYER"));
        Assert.Equal(6, SignWin.GetTaskValue(3));
        Assert.Equal(6, SignWin.GetAchievementValue(3));
        Assert.Null(Shown("ADBtn"));
        Assert.Equal("\"Back to the game\"", Shown("NOBtnText"));
        Tap("BoxWin(Clone)/NOBtn");
        Assert.Equal(2, game.Instance.leveldata.Id);
        Assert.Null(Window<BoxWin>());
    }

    [Fact]
    public void ChestOnAGiftRow_NoThanksOpensTheGift_WhoseClaimWearsTheFirstUnownedGiftSkin()
    {
        // With player03 already owned, the gift's claim is expected to give player04.
        PlayerPrefs.SetInt("player03", 1);
        OpenChest(3);
        Host.Wait(3.5f);
        Tap("BoxBtn");
        Tap("BoxBtn");
        Tap("BoxBtn");
        Host.Wait(3f);
        Tap("BoxWin(Clone)/NOBtn");
        Assert.NotNull(Window<GiftWin>());
        Assert.Equal(3, game.Instance.leveldata.Id);

        Tap("GiftWin(Clone)/ClaimBtn");
        Assert.Contains("Ads: rewarded video Gift played to its end", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("player04"));
        Assert.Equal("player04", PlayerPrefs.GetString("CURRENT_PLAYER"));
        Assert.Equal("player04", game.Instance.player.name);
        Assert.Equal(4, game.Instance.leveldata.Id);
        Assert.Null(Window<GiftWin>());
    }

    [Fact]
    public void GiftRowWithoutKeys_OpensTheGift_WhoseDeclineGivesNothing()
    {
        StartGame(3);
        Kick();
        Hit("target");
        Tap("ClaimBtn");
        Host.Wait(1.2f);
        Tap("GiftWin(Clone)/NOBtn");

        // GetInt's default of 0 shows player03 was never stored, yet the level still moves on to
        // 4.
        Assert.Equal(0, PlayerPrefs.GetInt("player03"));
        Assert.Equal("player01", game.Instance.player.name);
        Assert.Equal(4, game.Instance.leveldata.Id);
        Assert.Null(Window<GiftWin>());
    }
}
