/*
 * Runs a reward window with three tabs: daily sign-in, daily tasks, and tiered achievements, with
 * all state kept in PlayerPrefs. Start connects buttons to onClick and toggles to OnToggleClick,
 * fills each label by its own name or its parent's name, marks the days already signed, then draws
 * the task and achievement lists and the tab markers. Each claim in onClick pays coins through
 * CommenApi, writes PlayerPrefs, and redraws the lists and markers. The public static helpers read
 * and write task counters, which reset on a new calendar day, and achievement counters and grades,
 * so they work without an instance of the window.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SignWin : MonoBehaviour
{
    private string currentPlayer;

    // Start is called before the first frame update
    private void Start()
    {
        // Passing true includes inactive children, so buttons hidden at this moment still get the
        // handler. Assigning onClick replaces any earlier handler, which leaves one handler per
        // button.
        foreach (Button bt in transform.GetComponentsInChildren<Button>(true))
        {
            UIEventListener.Get(bt.gameObject).onClick = onClick;
        }
        foreach (Toggle toggle in transform.GetComponentsInChildren<Toggle>(true))
        {
            // The lambda captures the foreach variable, which C# creates fresh on each pass, so
            // each listener reports its own toggle.
            toggle.onValueChanged.AddListener((isOn) =>
            {
                OnToggleClick(toggle, isOn);
            });
        }

        // Labels are matched by GameObject name. DayText and coinText take the day number from
        // their parent's name through int.Parse, so a parent whose name is not a number throws
        // FormatException. For example, a parent named "3" shows the title and reward of sign
        // entry 3.
        foreach (Text _text in transform.GetComponentsInChildren<Text>(true))
        {
            if (_text.name == "Tab1Label")
            {
                _text.text = LocalizationManager.Instance.GetValue("SignTab1");
            }
            else if (_text.name == "Tab2Label")
            {
                _text.text = LocalizationManager.Instance.GetValue("SignTab2");
            }
            else if (_text.name == "Tab3Label")
            {
                _text.text = LocalizationManager.Instance.GetValue("SignTab3");
            }
            else if (_text.name == "DayText")
            {
                _text.text = ConfigMsg.Instance.GetSignDataById(int.Parse(_text.transform.parent.name)).Title;
            }
            else if (_text.name == "coinText")
            {
                _text.text = ConfigMsg.Instance.GetSignDataById(int.Parse(_text.transform.parent.name)).Reward.ToString();
            }
            else if (_text.name == "SignBtnText")
            {
                _text.text = LocalizationManager.Instance.GetValue("SignBtn");
            }
            else if (_text.name == "SignX2BtnText")
            {
                _text.text = LocalizationManager.Instance.GetValue("SignX2Btn");
            }
            else if (_text.name == "coinsText")
            {
                _text.text = PlayerPrefs.GetInt("COINS", 0).ToString();
            }
        }

        // SIGN_TIME holds DateTime.Today as a string and is compared as a string. The default "0"
        // never equals a date, so a first run counts as not signed today.
        string signTime = PlayerPrefs.GetString("SIGN_TIME", "0");
        int signDay = PlayerPrefs.GetInt("SIGN_DAY", 0);
        // On a day that is already signed, both buttons are hidden and the counter is not reset,
        // so all seven marks stay visible after the seventh sign.
        if (signTime == DateTime.Today.ToString())
        {
            transform.Find("UI/TabWin/Tab1/SignBtn").gameObject.SetActive(false);
            transform.Find("UI/TabWin/Tab1/SignX2Btn").gameObject.SetActive(false);
        }
        else
        {
            // After a full week of signs and on a later day, the counter restarts at 0. For
            // example, SIGN_DAY 7 with yesterday's date becomes 0, so no day is marked and the
            // next sign pays day 1.
            if(signDay >= 7)
            {
                signDay = 0;
                PlayerPrefs.SetInt("SIGN_DAY", signDay);
            }
        }

        if (signDay > 0)
        {
            Transform items = transform.Find("UI/TabWin/Tab1/items");
            // Days are marked by child index here, but Sign finds items by the name "items/" +
            // day. So child i must be the object named i + 1.
            for (int i = 0; i < signDay; i++)
            {
                Transform item = items.GetChild(i);
                item.Find("black").gameObject.SetActive(true);
                item.Find("gou").gameObject.SetActive(true);
            }
        }

        // The main buttons stay hidden while this window is open. CloseBtn shows them again.
        GameUI2d.Instance.showMainBtns(false);

        ShowTask();
        ShowAchievement();

        ShowTabTanhao(1);
        ShowTabTanhao(2);
        ShowTabTanhao(3);


    }

    /// <summary>
    /// Fills the Tab2 rows. A row's GameObject is named by its task type. TitleText sits directly
    /// under the row, while RewardText and ProgressText sit one level deeper, so those two read the
    /// grandparent's name.
    /// </summary>
    private void ShowTask()
    {
        foreach (Text _text in transform.Find("UI/TabWin/Tab2").GetComponentsInChildren<Text>(true))
        {
            if (_text.name == "TitleText")
            {
                _text.text = ConfigMsg.Instance.GetTaskDataByType(int.Parse(_text.transform.parent.name)).Title;
            }
            else if (_text.name == "RewardText")
            {
                _text.text = ConfigMsg.Instance.GetTaskDataByType(int.Parse(_text.transform.parent.parent.name)).Reward.ToString();
            }           
            else if (_text.name == "ClaimBtnText")
            {
                _text.fontSize = 36;
                _text.text = LocalizationManager.Instance.GetValue("Claim");
            }
            else if (_text.name == "ClaimedText")
            {
                _text.fontSize = 36;

                _text.text = LocalizationManager.Instance.GetValue("Claimed");
            }
            else if (_text.name == "ProgressText")
            {
                int type = int.Parse(_text.transform.parent.parent.name);
                ConfigMsg.TaskData taskData = ConfigMsg.Instance.GetTaskDataByType(type);
                // GetTaskValue may zero every daily counter and claim flag first if the stored
                // task date is not today.
                int val = GetTaskValue(type);
                // Progress is clamped to the target for display. For example, a value of 7 against
                // a target of 5 shows "5/5" and a full bar.
                if (val > taskData.Value)
                {
                    val = taskData.Value;
                }
                _text.text = val + "/" + taskData.Value;

                _text.transform.parent.Find("FillAmount").GetComponent<Image>().fillAmount =
                    (float)val / (float)taskData.Value;
                // A claimed task always shows ClaimedText. An unclaimed one keeps its button,
                // enabled only once the target is reached.
                if (PlayerPrefs.GetInt("TASK_COMPLETE" + type, 0) == 1)
                {
                    _text.transform.parent.parent.Find("ClaimBtn").gameObject.SetActive(false);
                    _text.transform.parent.parent.Find("ClaimedText").gameObject.SetActive(true);
                }
                else
                {
                    if(val < taskData.Value)
                    {
                        _text.transform.parent.parent.Find("ClaimBtn").GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        _text.transform.parent.parent.Find("ClaimBtn").GetComponent<Button>().interactable = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each achievement type has grades 0 to 4, where the grade is the number of tiers already
    /// claimed. A row always shows tier grade + 1 from ConfigMsg. For example, grade 2 shows the
    /// title, reward and target of tier 3.
    /// </summary>
    private void ShowAchievement()
    {
        foreach (Text _text in transform.Find("UI/TabWin/Tab3").GetComponentsInChildren<Text>(true))
        {
            if (_text.name == "TitleText")
            {
                int type = int.Parse(_text.transform.parent.name);
                int grade = GetAchievementGrade(type);
                _text.text = ConfigMsg.Instance.GetAchievementData(type, grade + 1).Title;
            }
            else if (_text.name == "RewardText")
            {
                int type = int.Parse(_text.transform.parent.parent.name);
                int grade = GetAchievementGrade(type);
                _text.text = ConfigMsg.Instance.GetAchievementData(type, grade + 1).Reward.ToString();
            }
            else if (_text.name == "ClaimBtnText")
            {
                _text.fontSize = 36;
                _text.text = LocalizationManager.Instance.GetValue("Claim");
            }
            else if (_text.name == "ClaimedText")
            {
                _text.fontSize = 36;
                _text.text = LocalizationManager.Instance.GetValue("Claimed");
            }
            else if (_text.name == "ProgressText")
            {
                int type = int.Parse(_text.transform.parent.parent.name);
                int grade = GetAchievementGrade(type);
                ConfigMsg.AchievementData achievementData = ConfigMsg.Instance.GetAchievementData(type, grade+1);
                // The counter is cumulative and is not reduced by a claim, so one value can pass
                // several tiers, which are then claimed one at a time.
                int val = GetAchievementValue(type);
                if (val > achievementData.Value)
                {
                    val = achievementData.Value;
                }
                _text.text = val + "/" + achievementData.Value;
                _text.transform.parent.Find("FillAmount").GetComponent<Image>().fillAmount =
                    (float)val / (float)achievementData.Value;
                
                // Grade 4 means every tier has been claimed. The claim button is hidden and
                // ClaimedText is shown in place of the button.
                if (grade >= 4)
                {
                    _text.transform.parent.parent.Find("AchievementClaimBtn").gameObject.SetActive(false);
                    _text.transform.parent.parent.Find("ClaimedText").gameObject.SetActive(true);
                }
                else
                {
                    if (val < achievementData.Value)
                    {
                        _text.transform.parent.parent.Find("AchievementClaimBtn").GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        _text.transform.parent.parent.Find("AchievementClaimBtn").GetComponent<Button>().interactable = true;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Advances the weekly sign counter by one and pays that day's reward times rate. A counter
    /// already at 7 returns without writing anything. The method does not compare SIGN_TIME itself;
    /// the hidden buttons are what limit it to one sign per day.
    /// </summary>
    private void Sign(int rate)
    {
        int day = PlayerPrefs.GetInt("SIGN_DAY", 0) + 1;
        if (day > 7)
        {
            return;
        }
        else if (day == 7)
        {
            // The seventh sign logs an extra event before the counter is saved.
            CommenApi.LogEventSign7Day();
        }
        PlayerPrefs.SetInt("SIGN_DAY", day);

        // Storing today's date makes IsCanSign return false and makes Start hide the buttons until
        // the date changes.
        PlayerPrefs.SetString("SIGN_TIME", DateTime.Today.ToString());
        Transform item = transform.Find("UI/TabWin/Tab1/items/" + day);
        item.Find("black").gameObject.SetActive(true);
        item.Find("gou").gameObject.SetActive(true);

        // rate is the multiplier: 1 for the plain button, 2 after the rewarded ad. Example: a
        // reward of 50 with the ad gives 100.
        int coin = ConfigMsg.Instance.GetSignDataById(day).Reward*rate;

        transform.Find("UI/TabWin/Tab1/SignBtn").gameObject.SetActive(false);
        transform.Find("UI/TabWin/Tab1/SignX2Btn").gameObject.SetActive(false);
        Transform _coinImage = transform.Find("Coins/CoinImage");
        // The signed day's item is passed as the start, with the window's coin icon and coin label
        // as the target of the effect.
        CommenApi.GetCoinsEffect(item,_coinImage,coin,transform.Find("Coins/coinsText").GetComponent<Text>());
        CommenApi.UpdateCoins(coin);
        CommenApi.LogEventVirtualCurrency("签到金币",coin,"金币");

        // Every marker and both lists are redrawn, so the window reflects the new sign state and
        // coin total.
        ShowTabTanhao(1);
        ShowTabTanhao(2);
        ShowTabTanhao(3);
        ShowTask();
        ShowAchievement();
    }

    /// <summary>
    /// Dispatches on the clicked GameObject's name, so renaming a button in the scene stops its
    /// case from matching.
    /// </summary>
    public void onClick(GameObject go, PointerEventData ed)
    {
        switch (go.name)
        {
            case "CloseBtn":
                GameUI2d.Instance.showMainBtns(true);
                // The main buttons are restored before the window destroys itself, because nothing
                // on this window runs afterwards.
                Destroy(this.gameObject);
                break;
            case "SignBtn":
                Sign(1);
                break;
            case "SignX2Btn":
                // Sign(2) runs only inside the callback handed to ShowRewardAd, so the double
                // reward depends on that call invoking it.
                TpTTAd.GetInstance().ShowRewardAd("SighDouble", () =>
                {
                    Sign(2);
                });
                break;
            case "ClaimBtn":
                {
                    // The button's parent is the task row, whose name is the task type.
                    int type = int.Parse(go.transform.parent.name);
                    ConfigMsg.TaskData taskData = ConfigMsg.Instance.GetTaskDataByType(type);
                    // Progress is checked again on click, so a stale enabled button cannot pay
                    // early.
                    if (GetTaskValue(type) >= taskData.Value)
                    {
                        go.SetActive(false);
                        go.transform.parent.Find("ClaimedText").gameObject.SetActive(true);
                        Transform _coinImage = go.transform.parent.Find("Reward/CoinImage");
                        Transform _playerCoinImage = transform.Find("Coins/CoinImage");
                        CommenApi.GetCoinsEffect(_coinImage,_playerCoinImage,taskData.Reward,transform.Find("Coins/coinsText").GetComponent<Text>());
                        CommenApi.UpdateCoins(taskData.Reward);
                        CommenApi.LogEventVirtualCurrency("任务"+taskData.TitleCN,taskData.Reward,"金币");
                        // The flag keeps this task shown as claimed, and excluded from
                        // IsTaskCanClaim, until GetTaskValue or SetTaskValue clears it on a new
                        // day.
                        PlayerPrefs.SetInt("TASK_COMPLETE" + type, 1);

                        // The sign marker is left alone because a task claim does not change the
                        // sign state.
                        ShowTabTanhao(2);
                        ShowTabTanhao(3);
                        ShowTask();
                        ShowAchievement();
                    }
                }
                break;
            case "AchievementClaimBtn":
                {
                    int type = int.Parse(go.transform.parent.name);
                    int grade = GetAchievementGrade(type);
                    // A fully claimed type stops here, before any ConfigMsg lookup.
                    if (grade >= 4)
                    {
                        return;
                    }
                    // For example, at grade 1 tier 2 is checked. If the counter meets tier 2's
                    // target, tier 2's reward is paid and the grade becomes 2.
                    ConfigMsg.AchievementData achievementData = ConfigMsg.Instance.GetAchievementData(type, grade + 1);
                    if (GetAchievementValue(type) >= achievementData.Value)
                    {
                        Transform _coinImage = go.transform.parent.Find("Reward/CoinImage");
                        Transform _playerCoinImage = transform.Find("Coins/CoinImage");
                        CommenApi.GetCoinsEffect(_coinImage, _playerCoinImage, achievementData.Reward, transform.Find("Coins/coinsText").GetComponent<Text>());
                        CommenApi.UpdateCoins(achievementData.Reward);
                        CommenApi.LogEventVirtualCurrency("成就" + achievementData.TitleCN, achievementData.Reward, "金币");
                        // The grade is raised only after the payout, so the next redraw shows the
                        // following tier.
                        SetAchievementGrade(type);
                        ShowTabTanhao(2);
                        ShowTabTanhao(3);
                        ShowTask();
                        ShowAchievement();
                    }
                }
                break;
            default:
                break;
        }
    }

    private void OnToggleClick(Toggle toggle, bool isOn)
    {
        // Only toggles under an object named TabBtn switch tabs. Other toggles in the window are
        // ignored here.
        if(toggle.transform.parent.name == "TabBtn")
        {
            Text text = toggle.transform.GetComponentInChildren<Text>();
            if (isOn)
            {
                // The selected tab's label is white at size 36, and unselected labels use the
                // reddish colour at size 30.
                text.color = new Color(1, 1, 1);
                text.fontSize = 36;
            }
            else
            {
                text.color = new Color(156.0f / 255.0f, 63.0f / 255.0f, 63.0f / 255.0f);
                text.fontSize = 30;
            }
            // The panel whose name matches the toggle's name is moved on screen or shifted 2000
            // units to the side, not deactivated, so every panel stays active.
            Transform tab = transform.Find("UI/TabWin/" + toggle.transform.name);
            if (tab != null)
            {
                if (isOn)
                {
                    tab.localPosition = new Vector3(0, 0, 0);
                }
                else
                {
                    tab.localPosition = new Vector3(2000, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Shows the marker for tab 1, 2 or 3 when that tab has something to do. Any other number
    /// returns without a change.
    /// </summary>
    private void ShowTabTanhao(int tab)
    {
        switch (tab)
        {
            case 1:
                transform.Find("UI/TabBtn/Tab" + tab + "/Tanhao").gameObject.SetActive(IsCanSign());
                break;
            case 2:
                transform.Find("UI/TabBtn/Tab" + tab + "/Tanhao").gameObject.SetActive(IsTaskCanClaim());
                break;
            case 3:
                transform.Find("UI/TabBtn/Tab" + tab + "/Tanhao").gameObject.SetActive(IsAchievementCanClaim());
                break;
            default:
                return;
        }
    }
    /// <summary>
    /// Returns true on any day other than the stored sign date, including the first run. It does
    /// not look at SIGN_DAY.
    /// </summary>
    public static bool IsCanSign()
    {
        string signTime = PlayerPrefs.GetString("SIGN_TIME", "0");
        if (signTime == DateTime.Today.ToString())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true at the first of task types 1 to 5 that is unclaimed and has reached its target.
    /// A side effect is that calling GetTaskValue may reset all daily task state.
    /// </summary>
    public static bool IsTaskCanClaim()
    {
        for (int i = 1; i <= 5; i++)
        {
            if (PlayerPrefs.GetInt("TASK_COMPLETE" + i, 0) != 1)
            {
                ConfigMsg.TaskData taskData = ConfigMsg.Instance.GetTaskDataByType(i);
                if (GetTaskValue(i) >= taskData.Value)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Checks achievement types 1 to 8, skipping fully claimed ones, and returns true if any next
    /// tier's target has been reached.
    /// </summary>
    public static bool IsAchievementCanClaim()
    {
        for (int i = 1; i <= 8; i++)
        {
            int grade = GetAchievementGrade(i);
            if (grade < 4)
            {
                ConfigMsg.AchievementData achievementData = ConfigMsg.Instance.GetAchievementData(i, grade + 1);
                if (GetAchievementValue(i) >= achievementData.Value)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The date check runs before the read, so the first call on a new day zeroes all counters and
    /// claim flags and stores today's date. A type outside 1 to 5 returns 0.
    /// </summary>
    public static int GetTaskValue(int type)
    {
        if (PlayerPrefs.GetString("TASK_TIME", "0") != DateTime.Today.ToString())
        {
            PlayerPrefs.SetString("TASK_TIME", DateTime.Today.ToString());
            initTaskValue();
        }


        int val = 0;
        switch (type)
        {
            case 1:
                val = PlayerPrefs.GetInt("TASK_GET_GOALS", 0);
                break;
            case 2:
                val = PlayerPrefs.GetInt("TASK_WIN_GAME", 0);
                break;
            case 3:
                val = PlayerPrefs.GetInt("TASK_GET_KEY", 0);
                break;
            case 4:
                val = PlayerPrefs.GetInt("TASK_GET_COINS", 0);
                break;
            case 5:
                val =  PlayerPrefs.GetInt("TASK_WATCH_AD", 0);
                break;
        }
        return val;
    }

    /// <summary>
    /// Stores the full value, not an increment. The daily reset runs first so that a later reset on
    /// the same day cannot wipe the value just written. A type outside 1 to 5 writes nothing,
    /// though the reset may still happen.
    /// </summary>
    public static void SetTaskValue(int type, int val)
    {
        if (PlayerPrefs.GetString("TASK_TIME", "0") != DateTime.Today.ToString())
        {
            PlayerPrefs.SetString("TASK_TIME", DateTime.Today.ToString());
            initTaskValue();
        }
        switch (type)
        {
            case 1:
                PlayerPrefs.SetInt("TASK_GET_GOALS", val);
                break;
            case 2:
                PlayerPrefs.SetInt("TASK_WIN_GAME", val);
                break;
            case 3:
                PlayerPrefs.SetInt("TASK_GET_KEY", val);
                break;
            case 4:
                PlayerPrefs.SetInt("TASK_GET_COINS", val);
                break;
            case 5:
                PlayerPrefs.SetInt("TASK_WATCH_AD", val);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears all five daily counters and the claim flags for task types 1 to 5, which together
    /// make up all daily task state.
    /// </summary>
    private static void initTaskValue()
    {
        PlayerPrefs.SetInt("TASK_GET_GOALS", 0);
        PlayerPrefs.SetInt("TASK_WIN_GAME", 0);
        PlayerPrefs.SetInt("TASK_GET_KEY", 0);
        PlayerPrefs.SetInt("TASK_GET_COINS", 0);
        PlayerPrefs.SetInt("TASK_WATCH_AD", 0);

        for (int i = 1; i <= 5; i++)
        {
            PlayerPrefs.SetInt("TASK_COMPLETE" + i, 0);
        }
    }

    /// <summary>
    /// Types 1 to 6 read stored counters. Types 7 and 8 count how many of the 27 keys set to 1 are
    /// present, so their result ranges from 0 to 27. Any other type returns 0.
    /// </summary>
    public static int GetAchievementValue(int type)
    {
        int val = 0;
        switch (type)
        {
            case 1:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_GET_GOALS", 0);
                break;
            case 2:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_WIN_GAME", 0);
                break;
            case 3:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_GET_KEY", 0);
                break;
            case 4:
                val =  PlayerPrefs.GetInt("ACHIEVEMENT_GET_COINS", 0);
                break;
            case 5:
                val =  PlayerPrefs.GetInt("ACHIEVEMENT_WATCH_AD", 0);
                break;
            case 6:
                val =   PlayerPrefs.GetInt("ACHIEVEMENT_PLAY_BALL", 0);
                break;
            case 7:
                // Keys are zero-padded to two digits. For example, i = 5 reads "player05" and i =
                // 12 reads "player12".
                for(int i = 1; i <= 27; i++)
                {
                    string N = "player";
                    if(i >= 10)
                    {
                        N += i;
                    }
                    else
                    {
                        N = N + "0" + i;
                    }
                    if (PlayerPrefs.GetInt(N, 0) == 1)
                    {
                        val++;
                    }
                }
                break;
            case 8:
                for (int i = 1; i <= 27; i++)
                {
                    string N = "ball";
                    if (i >= 10)
                    {
                        N += i;
                    }
                    else
                    {
                        N = N + "0" + i;
                    }
                    if (PlayerPrefs.GetInt(N, 0) == 1)
                    {
                        val++;
                    }
                }
                break;
        }

        return val;
    }

    /// <summary>
    /// Reads the number of claimed tiers for types 1 to 8, defaulting to 0. Any other type returns
    /// 0.
    /// </summary>
    public static int GetAchievementGrade(int type)
    {
        int val = 0;
        switch (type)
        {
            case 1:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_GET_GOALS_GRADE", 0);
                break;
            case 2:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_WIN_GAME_GRADE", 0);
                break;
            case 3:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_GET_KEY_GRADE", 0);
                break;
            case 4:
                val =  PlayerPrefs.GetInt("ACHIEVEMENT_GET_COINS_GRADE", 0);
                break;
            case 5:
                val =  PlayerPrefs.GetInt("ACHIEVEMENT_WATCH_AD_GRADE", 0);
                break;
            case 6:
                val =  PlayerPrefs.GetInt("ACHIEVEMENT_PLAY_BALL_GRADE", 0);
                break;
            case 7:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_OWN_SKIN_GRADE", 0);
                break;
            case 8:
                val = PlayerPrefs.GetInt("ACHIEVEMENT_OWN_BALL_GRADE", 0);
                break;

        }
        return val;
    }

    /// <summary>
    /// Adds one to the stored grade without an upper bound. Callers check grade &lt; 4 before
    /// calling it.
    /// </summary>
    public static void SetAchievementGrade(int type)
    {
        switch (type)
        {
            case 1:
                PlayerPrefs.SetInt("ACHIEVEMENT_GET_GOALS_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_GET_GOALS_GRADE", 0) + 1);
                break;
            case 2:
                PlayerPrefs.SetInt("ACHIEVEMENT_WIN_GAME_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_WIN_GAME_GRADE", 0) + 1);
                break;
            case 3:
                PlayerPrefs.SetInt("ACHIEVEMENT_GET_KEY_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_GET_KEY_GRADE", 0) + 1);
                break;
            case 4:
                PlayerPrefs.SetInt("ACHIEVEMENT_GET_COINS_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_GET_COINS_GRADE", 0) + 1);
                break;
            case 5:
                PlayerPrefs.SetInt("ACHIEVEMENT_WATCH_AD_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_WATCH_AD_GRADE", 0) + 1);
                break;
            case 6:
                PlayerPrefs.SetInt("ACHIEVEMENT_PLAY_BALL_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_PLAY_BALL_GRADE", 0) + 1);
                break;
            case 7:
                PlayerPrefs.SetInt("ACHIEVEMENT_OWN_SKIN_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_OWN_SKIN_GRADE", 0) + 1);
                break;
            case 8:
                PlayerPrefs.SetInt("ACHIEVEMENT_OWN_BALL_GRADE", PlayerPrefs.GetInt("ACHIEVEMENT_OWN_BALL_GRADE", 0) + 1);
                break;

        }
    }

    /// <summary>
    /// Only types 1 to 6 have a setter, because types 7 and 8 are counted from the ownership keys.
    /// Other types are ignored. The value overwrites the stored one.
    /// </summary>
    public static void SetAchievementValue(int type, int val)
    {
        switch (type)
        {
            case 1:
                PlayerPrefs.SetInt("ACHIEVEMENT_GET_GOALS", val);
                break;
            case 2:
                PlayerPrefs.SetInt("ACHIEVEMENT_WIN_GAME", val);
                break;
            case 3:
                PlayerPrefs.SetInt("ACHIEVEMENT_GET_KEY", val);
                break;
            case 4:
                PlayerPrefs.SetInt("ACHIEVEMENT_GET_COINS", val);
                break;
            case 5:
                PlayerPrefs.SetInt("ACHIEVEMENT_WATCH_AD", val);
                break;
            case 6:
                PlayerPrefs.SetInt("ACHIEVEMENT_PLAY_BALL", val);
                break;

        }
    }
}
