/*
 * Shows the level-complete window. It fills in the coin balance and the level reward, and picks
 * between the normal layout and the gift layout used when the level's Type is 100. It also plays a
 * language-specific Spine animation and shows the collected keys. A claim pays the reward once,
 * times 5 after a reward ad, and animates coins to the balance. After a delay it opens the box
 * window, a gift-skin window or the next level, destroying itself in each case.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;

public class SuccessWin : MonoBehaviour
{
    private Text CoinsText;
    /// <summary>
    /// Set when a claim begins, so later clicks are ignored while the delayed transition runs.
    /// </summary>
    private bool unclick = false;
    // Use this for initialization
    void Start()
    {
        foreach (var button in transform.GetComponentsInChildren<Button>(true))
        {
            UIEventListener.Get(button.gameObject).onClick = onClick;
        }

        foreach (var text in transform.GetComponentsInChildren<Text>(true))
        {
            if (text.name == "coinsText")
            {
                text.text = PlayerPrefs.GetInt("COINS", 0).ToString();
                CoinsText = text;
            }
            else if (text.name == "RewardText")
            {
                // Type 100 levels pay the running count kept in GameUI2d instead of the level's
                // fixed Reward; onClick repeats the same rule.
                int coinCount = game.Instance.leveldata.Reward;
                if (game.Instance.leveldata.Type == 100)
                    coinCount = GameUI2d.Instance.coinsTempCount;
                text.text = coinCount.ToString();
            }
            else if (text.name == "ClaimBtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("Claim");
            }
            else if (text.name == "ClaimX5BtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("Claim");
            }
            else if (text.name == "NOBtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("NomalClaim");
            }
        }

        // Type 100 layout: the x5 button and reward panel replace the plain claim button, and
        // NOBtn appears only after 3 seconds.
        if (game.Instance.leveldata.Type == 100)
        {
            transform.Find("ClaimX5Btn").gameObject.SetActive(true);
            transform.Find("Reward").gameObject.SetActive(true);
            transform.Find("ClaimBtn").gameObject.SetActive(false);
            transform.Find("coverObj").GetComponent<Image>().color = Color.white;
            StartCoroutine(CommenApi.DelayToInvoke(() =>
            {
                transform.Find("NOBtn").gameObject.SetActive(true);
            }, 3f));

            GameObject effect = Resources.Load<GameObject>("prefab/effect/openGift");
            if (effect)
            {
                GameObject effectObj = GameObject.Instantiate(effect, transform.Find("Reward"));
                effectObj.transform.localPosition = new Vector3(0, 0, -200);
                effectObj.transform.localEulerAngles = Vector3.zero;
                CommenApi.SetLayer(effectObj.transform, gameObject.layer);
            }
        }
        var graphic = transform.GetComponentInChildren<SkeletonGraphic>(true);
        if (graphic != null)
        {
            string filePath = "spineanim/shengli_en/shenli_SkeletonData";
            // Both Chinese system languages load the _cn skeleton; any other language uses _en.
            if (UnityEngine.Application.systemLanguage == SystemLanguage.Chinese || UnityEngine.Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                filePath = "spineanim/shengli_cn/shenli_SkeletonData";
            }
            var data = Resources.Load<SkeletonDataAsset>(filePath);
            // Assigns a copy of the loaded asset, then Initialize(true) rebuilds the graphic so
            // the starting animation plays once without looping.
            graphic.skeletonDataAsset = GameObject.Instantiate(data);
            graphic.Initialize(true);
            graphic.AnimationState.SetAnimation(0, graphic.startingAnimation, false);
        }

        GameUI2d.Instance.UpdateCoins();
        GameUI2d.Instance.showSkipBtn(false);
        showKey();
        // Evaluate == 1 opens the rating prompt after 0.3 seconds.
        if (game.Instance.leveldata.Evaluate == 1)
        {
            StartCoroutine(CommenApi.DelayToInvoke(() =>
            {
                CommenApi.Review();
            }, 0.3f));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick(GameObject go, PointerEventData ed)
    {
        if (unclick)
            return;
        switch (go.name)
        {
            case "ClaimX5Btn":
                {
                    TpTTAd.GetInstance().ShowRewardAd("Fivecoins", () =>
                    {
                        // The flag is set inside the ad callback, so it locks claims only once the
                        // reward is granted; a reward of 20 pays 100.
                        unclick = true;
                        int coinCount = game.Instance.leveldata.Reward;
                        if (game.Instance.leveldata.Type == 100)
                            coinCount = GameUI2d.Instance.coinsTempCount;
                        ClaimCoins(coinCount * 5);
                    });
                }
                break;
            case "ClaimBtn":
            case "NOBtn":
                {
                    unclick = true;
                    int coinCount = game.Instance.leveldata.Reward;
                    if (game.Instance.leveldata.Type == 100)
                        coinCount = GameUI2d.Instance.coinsTempCount;
                    ClaimCoins(coinCount);
                }
                break;
            default:
                break;
        }
    }

    private void ClaimCoins(int reward)
    {
        // A zero reward skips the coin effect and goes straight to the next level.
        if (reward > 0)
        {
            Transform imagePos;
            // Coins fly from the reward panel on Type 100 levels and from the claim button
            // otherwise.
            if (game.Instance.leveldata.Type == 100)
            {
                imagePos = transform.Find("Reward/CoinImage");
            }
            else
                imagePos = transform.Find("ClaimBtn/CoinImage");
            Transform target = transform.Find("Coins/CoinImage");
            float time = 0.3f;
            CommenApi.GetCoinsEffect(imagePos, target, reward, CoinsText);
            CommenApi.UpdateCoins(reward);
            CommenApi.LogEventVirtualCurrency("通关金币", reward, "金币");
            // The follow-up runs 0.3 * 2 + 0.5 = 1.1 seconds after the coin effect is started.
            StartCoroutine(CommenApi.DelayToInvoke(() =>
            {
                //开箱 
                if (PlayerPrefs.GetInt("KEYCOUNT", 0) >= 3)
                {
                    // Three or more keys take priority: the box window opens instead of a gift
                    // window or the next level.
                    CommenApi.Instance.LoadWin<BoxWin>("prefab/win/BoxWin", GameUI2d.Instance.transform);
                    Destroy(gameObject);
                    return;
                }
                //免费皮肤
                if (game.Instance.leveldata.Gift == 1)
                {
                    // On gift levels, the first gift skin still flagged 0 (not owned) opens the
                    // gift window; if all are owned, play moves on.
                    foreach (var key in ConfigMsg.Instance.GiftSkins)
                    {
                        if (PlayerPrefs.GetInt(key, 0) == 0)
                        {
                            CommenApi.Instance.LoadWin<GiftWin>("prefab/win/GiftWin", GameUI2d.Instance.transform);
                            Destroy(gameObject);
                            return;
                        }
                    }
                }
                // Every branch destroys this window, so it lasts only until the transition.
                game.Instance.gameNext();
                Destroy(gameObject);
            }, time *2+ 0.5f));
        }
        else
        {
            game.Instance.gameNext();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Lights the first KEYCOUNT key slots by toggling each slot's second child; with 2 keys and 3
    /// slots, slots 0 and 1 are lit and slot 2 is not.
    /// </summary>
    void showKey()
    {
        int keycount = PlayerPrefs.GetInt("KEYCOUNT", 0);
        Transform keys=transform.Find("Key");
        keys.gameObject.SetActive(true);
        for (int i = 0; i < keys.childCount; i++)
        {
            if (i < keycount)
            {
                keys.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                keys.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
