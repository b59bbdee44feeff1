/*
 * Plays the game end to end on the stub engine. Each test starts a level row through GameTest,
 * kicks the ball, reports hits on named obstacles, taps buttons and waits game time. It then
 * checks the game state, open windows, shown texts, PlayerPrefs, task and achievement counters and
 * the recorded analytics and ad output. Many waits bracket a game delay with one value just before
 * it and one just after, so a changed delay fails the test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void Start_ShowsSavedCoinsAndBuildsTheSavedLevelWithTheWornPlayerAndBall()
    {
        PlayerPrefs.SetInt("COINS", 120);
        PlayerPrefs.SetString("CURRENT_PLAYER", "player05");
        PlayerPrefs.SetString("CURRENT_BALL", "ball03");
        StartGame(2);

        // Shown gives a text in quotes and a button as [Button]; the saved 120 coins appear in the
        // HUD.
        Assert.Equal("\"120\"", Shown("GameUI2d(Clone)/Coins/coinsText"));
        Assert.Equal("[Button]", Shown("GameUI2d(Clone)/SignBtn"));
        Assert.Equal("[Button]", Shown("GameUI2d(Clone)/SkinBtn"));
        Assert.Equal("[Button]", Shown("GameUI2d(Clone)/BallBtn"));
        Assert.Equal(2, game.Instance.leveldata.Id);
        // Row 2 builds stage02 under the level root and wears the saved player and ball, with the
        // ball placed under wq.
        Assert.Equal("stage02(Clone)", LevelRoot.GetChild(0).name);
        Assert.Equal("player05", game.Instance.player.name);
        Assert.Equal("ball03", game.Instance.ball.name);
        Assert.Equal("wq", game.Instance.ball.transform.parent.name);
        Assert.Equal(game.gameState.wait, game.Instance.State);
        Assert.Contains("OnStart YOUR_TALKINGDATA_GA_APP_ID toutiao", TalkingDataGA.Calls);
        Assert.Contains("init YOUR_TRACKING_APP_KEY toutiao", Tracking.Calls);
        Assert.Contains("Ads: RewardVideo loaded", output.ToString());
    }

    [Fact]
    public void Kick_PushesTheBallAndAHitOnTheTargetWinsWithATip()
    {
        StartGame();
        Kick();
        Rigidbody rb = game.Instance.ball.GetComponent<Rigidbody>();
        float speed = rb.velocity.magnitude;
        // After 0.2 seconds the game has left wait for start, and the ball moves faster than its
        // kick speed.
        Host.Wait(0.2f);

        Assert.Equal(game.gameState.start, game.Instance.State);
        Assert.Equal(1, game.Instance.playBallCount);
        Assert.Equal(1, SignWin.GetAchievementValue(6));
        Assert.True(rb.velocity.magnitude > speed);

        Hit("target");
        // A target hit turns on the level's effect, opens a SuccessWin and a TipsWin, and counts
        // task and achievement 1.
        Assert.True(CommenApi.FindChildWithName("effect", LevelRoot).gameObject.activeSelf);
        Assert.NotNull(Window<SuccessWin>());
        Assert.Equal(1, SignWin.GetTaskValue(1));
        Assert.Equal(1, SignWin.GetAchievementValue(1));
        string tips = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources",
            LocalizationManager.Instance.language == "English" ? "tipsData_en.txt" : "tipsData.txt"));
        Assert.Contains(Window<TipsWin>().GetComponentInChildren<Text>().text, tips.Split(','));
    }

    [Fact]
    public void ObstacleHit_FailsTwoSecondsLater_WhileHitsBeforeAKickAndMissingTapsDoNothing()
    {
        StartGame();
        // A hit before the kick is ignored: after 2.5 seconds the game still waits and no hit
        // sound was played; a tap on a missing button returns false and logs it.
        Hit("floor");
        Assert.False(Host.Tap("NoSuchButton"));
        Host.Wait(2.5f);
        Assert.Equal(game.gameState.wait, game.Instance.State);
        Assert.DoesNotContain("hit_floor", output.ToString());
        Assert.Contains("tap: no active NoSuchButton", output.ToString());

        Kick();
        Hit("floor");
        // The fail window opens two seconds after the obstacle hit: it is not open at 1.9 seconds,
        // and it is open at 2.1.
        Host.Wait(1.9f);
        Assert.Null(Window<FailWin>());
        Host.Wait(0.2f);
        Assert.NotNull(Window<FailWin>());
        Assert.Null(Window<SuccessWin>());
    }

    [Fact]
    public void Coin_PaysFiveAndIsRemoved()
    {
        StartGame();
        Kick();
        Hit("coin");

        // A coin pays 5, which task and achievement 4 count as with UpdateCoins, and the coin is
        // removed from the level.
        Assert.Equal(5, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(5, SignWin.GetTaskValue(4));
        Assert.Equal(5, SignWin.GetAchievementValue(4));
        Assert.Null(CommenApi.FindChildWithName("coin", LevelRoot));
        Assert.Contains("OnReward 5 关卡金币", TalkingDataGA.Calls);
    }

    [Fact]
    public void Keys_CountUpToThree()
    {
        // Starting from 2 keys, two key hits leave 3, task and achievement 3 count one, and one
        // Key obstacle is still in the level.
        PlayerPrefs.SetInt("KEYCOUNT", 2);
        StartGame(3);
        Kick();
        Hit("key");
        Hit("key");

        Assert.Equal(3, PlayerPrefs.GetInt("KEYCOUNT"));
        Assert.Equal(1, SignWin.GetTaskValue(3));
        Assert.Equal(1, SignWin.GetAchievementValue(3));
        Assert.Single(LevelRoot.GetComponentsInChildren<ObstacleControler>(), o => o.Type == ObstacleControler.ItemType.Key);
    }

    [Fact]
    public void EachObstacleType_PlaysItsOwnClip_PickupsOverOthers()
    {
        StartGame(4);
        Kick();
        foreach (string name in new[] { "coin", "key", "floor", "human", "iron", "snow", "water", "wood", "post" })
        {
            Hit(name);
        }

        // Nine hits give eight clips: coin and key both play hit_coin by PlayOneShot, the other
        // obstacles Play their own clip, and post plays none.
        string[] played = output.ToString().Split('\n').Where(l => l.StartsWith("Audio:")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "Audio: PlayOneShot hit_coin", "Audio: PlayOneShot hit_coin", "Audio: Play hit_floor", "Audio: Play hit_human",
            "Audio: Play hit_iron", "Audio: Play hit_snow", "Audio: Play hit_water", "Audio: Play hit_wood" }, played);
    }

    [Fact]
    public void SuccessClaim_PaysTheRewardThenLoadsTheNextRow()
    {
        StartGame();
        Kick();
        Hit("target");
        // Row 1 rewards 20 coins; the next row loads between 1.0 and 1.2 seconds after the claim,
        // and task 2 stays 0 since the big level is not over.
        Assert.Equal("\"20\"", Shown("ClaimBtn/RewardText"));
        Tap("ClaimBtn");

        Assert.Equal(20, PlayerPrefs.GetInt("COINS"));
        Host.Wait(1f);
        Assert.Equal(1, game.Instance.leveldata.Id);
        Host.Wait(0.2f);
        Assert.Equal(2, game.Instance.leveldata.Id);
        Assert.Null(Window<SuccessWin>());
        Assert.Equal("\"20\"", Shown("GameUI2d(Clone)/Coins/coinsText"));
        Assert.Equal(0, SignWin.GetTaskValue(2));
    }

    [Fact]
    public void SuccessClaim_OfNoRewardGoesOnAtOnce_AndLeavingABigLevelCountsAWin()
    {
        // Row 6 has no reward, so the claim goes straight to row 1; ending the big level counts
        // task and achievement 2 and logs LevelPass=4.
        StartGame(6);
        Kick();
        Hit("target");
        Tap("ClaimBtn");

        Assert.Equal(1, game.Instance.leveldata.Id);
        Assert.Equal(0, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(1, SignWin.GetTaskValue(2));
        Assert.Equal(1, SignWin.GetAchievementValue(2));
        Assert.Contains("OnEvent 大关通关 LevelPass=4", TalkingDataGA.Calls);
    }

    /// <summary>
    /// Loses the given row: the 2.1 second wait passes the two-second fail delay, so a FailWin is
    /// open on return.
    /// </summary>
    private static void Fail(int levelId, string obstacle)
    {
        StartGame(levelId);
        Kick();
        Hit(obstacle);
        Host.Wait(2.1f);
    }

    [Fact]
    public void FailAgain_RestartsTheBigLevelFromItsFirstRow()
    {
        // Row 2 offers only Again, which restarts its big level from row 1.
        Fail(2, "wood");
        Assert.Null(Shown("ContinueBtn"));
        Tap("AgainBtn");

        Assert.Equal(1, game.Instance.leveldata.Id);
        Assert.Null(Window<FailWin>());
    }

    [Fact]
    public void FailOnTheThirdRow_CountsDownToARestart()
    {
        Fail(3, "floor");
        Assert.Null(Shown("AgainBtn"));
        Assert.Equal("[Button]", Shown("ContinueBtn"));
        // The countdown starts at 5; after 3 seconds it shows 2 and the NO button has appeared,
        // and after 2 more seconds the window closes and play restarts at row 1.
        Assert.Equal("\"5\"", Shown("CountDownText"));
        Assert.Null(Shown("FailWin(Clone)/NOBtn"));
        Host.Wait(3f);
        Assert.Equal("[Button]", Shown("FailWin(Clone)/NOBtn"));
        Assert.Equal("\"2\"", Shown("CountDownText"));
        Host.Wait(2f);

        Assert.Null(Window<FailWin>());
        Assert.Equal(1, game.Instance.leveldata.Id);
    }

    [Fact]
    public void FailContinue_PlaysARewardedAdAndReplaysTheSameRow()
    {
        Fail(3, "floor");
        // Continue plays the Revival rewarded ad; when the ad ends, the window closes and the game
        // waits again on row 3.
        Tap("ContinueBtn");

        Assert.Contains("Ads: rewarded video Revival played to its end", output.ToString());
        Assert.Equal(3, game.Instance.leveldata.Id);
        Assert.Null(Window<FailWin>());
        Assert.Equal(game.gameState.wait, game.Instance.State);

        // Continue pressed just before the countdown ends: the ad reports its end in the frame
        // where the countdown would restart the level.
        Kick();
        Hit("floor");
        Host.Wait(2.1f);
        // Frames run until the countdown reads 1, then 0.98 seconds more pass, so the tap lands
        // just before it would reach zero; the row must still be 3.
        while (Shown("CountDownText") != "\"1\"")
        {
            Host.Frame();
        }
        Host.Wait(0.98f);
        Tap("ContinueBtn");

        Assert.Equal(3, game.Instance.leveldata.Id);
        Assert.Null(Window<FailWin>());
    }

    /// <summary>
    /// Three balls on the bonus row, each hit respawning a ball, the first and third picking up a coin.
    /// </summary>
    private static void PlayBonusRow()
    {
        StartGame(5);
        Kick();
        // The first coin shows 5 in the HUD at once.
        Hit("coin");
        Assert.Equal("\"5\"", Shown("GameUI2d(Clone)/Coins/coinsText"));
        Hit("floor");
        BallController first = game.Instance.ball;
        // 1.6 seconds after the floor hit, a new ball replaces the first and the game waits for
        // the next kick.
        Host.Wait(1.6f);
        Assert.NotSame(first, game.Instance.ball);
        Assert.Equal(game.gameState.wait, game.Instance.State);
        Kick();
        Hit("target");
        // On this row a target hit opens no SuccessWin.
        Assert.Null(Window<SuccessWin>());
        Host.Wait(1.6f);
        Kick();
        Hit("coin");
        Hit("floor");
        // Coins gathered on this row are held in coinsTempCount, 5 + 5 = 10, and are not yet saved
        // to COINS.
        Assert.Equal(0, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(10, GameUI2d.Instance.coinsTempCount);
        Assert.Equal("\"10\"", Shown("Reward/RewardText"));
    }

    [Fact]
    public void BonusRow_ClaimX5PaysFiveTimesTheGatheredCoinsAfterAnAd()
    {
        PlayBonusRow();
        Tap("ClaimX5Btn");

        // The 10 gathered coins are paid five times, 50, and task 5 counts one.
        Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(1, SignWin.GetTaskValue(5));
    }

    [Fact]
    public void BonusRow_NoThanksPaysTheGatheredCoinsOnce()
    {
        PlayBonusRow();
        // The NO button shows only after 3 seconds, and it pays the 10 coins once.
        Assert.Null(Shown("SuccessWin(Clone)/NOBtn"));
        Host.Wait(3f);
        Tap("SuccessWin(Clone)/NOBtn");

        Assert.Equal(10, PlayerPrefs.GetInt("COINS"));
    }

    [Fact]
    public void Skip_PlaysARewardedAdAndLoadsTheNextRow()
    {
        StartGame(2);
        Assert.Equal("[Button]", Shown("SkipBtn"));
        Tap("SkipBtn");

        // Skip moves row 2 to row 3, where no Skip button is shown, and counts task and
        // achievement 5.
        Assert.Equal(3, game.Instance.leveldata.Id);
        Assert.Null(Shown("SkipBtn"));
        Assert.Equal(1, SignWin.GetTaskValue(5));
        Assert.Equal(1, SignWin.GetAchievementValue(5));
        Assert.Contains("OnEvent 主动看广告", TalkingDataGA.Calls);
    }
}
