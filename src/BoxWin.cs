/*
 * Runs a reward-box screen. Start points every child Button at onClick, fills the named labels,
 * sets the stored key count to 3 and calls initBox. initBox picks at most one unowned skin for box
 * 0, shows each box's prize, scales the boxes in, then hides the prizes and enables the box
 * buttons after a delay. Clicks are ignored until the box tweens finish and clear unclick. Each
 * box press spends a key, draws a weighted prize from the unopened indices in boxIndex and grants
 * a skin or coins. With no keys left, ADBtn can restore three keys and NOBtn leaves through
 * GiftWin or gameNext.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxWin : MonoBehaviour
{
    /// <summary>
    /// Unopened box indices, filled 0..childCount-1 by initBox and shrunk by RemoveAt when a prize
    /// is drawn; each entry also indexes ConfigMsg BoxProbability and BoxCoins.
    /// </summary>
    private List<int> boxIndex = new List<int>();
    /// <summary>
    /// Skin offered in box 0, or empty when every BoxSkins entry is already owned; used both as a
    /// Resources path suffix and as a PlayerPrefs key.
    /// </summary>
    private string boxSkin = "";
    // Use this for initialization

    void Start()
    {
        // Passing true also collects inactive buttons, so buttons that start hidden still get the
        // handler.
        Button[] listbutton = transform.GetComponentsInChildren<Button>(true);
        foreach (Button btn in listbutton)
        {
            // All buttons share one handler, which tells them apart by GameObject name.
            UIEventListener.Get(btn.gameObject).onClick = onClick;
        }

        // Labels are matched by GameObject name; texts with other names keep their authored
        // content.
        Text[] listTxt = transform.GetComponentsInChildren<Text>(true);
        foreach (Text txt in listTxt)
        {
            if (txt.name == "coinsText")
            {
                txt.text = PlayerPrefs.GetInt("COINS", 0).ToString();
            }
            else if (txt.name == "SelectBoxText")
            {
                txt.text = LocalizationManager.Instance.GetValue("SelectBox");
            }
            else if (txt.name == "ADBtnText")
            {
                txt.text = LocalizationManager.Instance.GetValue("GetKey");
            }
            else if (txt.name == "NOBtnText")
            {
                txt.text = LocalizationManager.Instance.GetValue("NoThanks");
            }
        }

        // Each time this window starts, the key count is reset to 3 before the boxes are set up.
        PlayerPrefs.SetInt("KEYCOUNT", 3);
        initBox();
    }

    /// <summary>
    /// Blocks every click during the intro animation; only the OnComplete of the box tweens in
    /// initBox sets it false.
    /// </summary>
    private bool unclick = true;
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Dispatches on the clicked object's name (ADBtn, NOBtn, BoxBtn); any other name does nothing.
    /// </summary>
    public void onClick(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        if (unclick)
        {
            return;
        }
        switch (go.name)
        {
            case "ADBtn":
                {
                   
                    // The reward callback first stops pending coroutines, which cancels the
                    // delayed NOBtn reveal started when keys ran out. It then restores three keys,
                    // redraws the key row and adds 3 to task and achievement slot 3.
                    TpTTAd.GetInstance().ShowRewardAd("Threekeys",() => {
                        StopAllCoroutines();
                        PlayerPrefs.SetInt("KEYCOUNT", 3);
                        showKey();
                        SignWin.SetTaskValue(3, SignWin.GetTaskValue(3) + 3);
                        SignWin.SetAchievementValue(3, SignWin.GetAchievementValue(3) + 3);
                        CommenApi.LogEventVirtualCurrency("获得3把钥匙", 3, "钥匙");
                    });
                    // NOBtn is shown as soon as the ad is requested; if the reward later arrives,
                    // showKey hides it again.
                    transform.Find("NOBtn").gameObject.SetActive(true);
                    return;
                }
            case "NOBtn":
                {
                    // On a gift level, the first GiftSkins entry with stored value 0 opens GiftWin
                    // instead of advancing, and this window is destroyed.
                    if (game.Instance.leveldata.Gift == 1)
                    {
                        string[] skinnames = ConfigMsg.Instance.GiftSkins;
                        for (int i = 0; i < skinnames.Length; i++)
                        {

                            if (PlayerPrefs.GetInt(skinnames[i], 0) == 0)
                            {
                                CommenApi.Instance.LoadWin<GiftWin>("prefab/win/GiftWin", GameUI2d.Instance.transform, null);
                                Destroy(gameObject);
                                return;
                            }
                        }
                    }
                    // Reached when the level has no gift or every gift skin is already owned.
                    game.Instance.gameNext();
                    Destroy(gameObject);
                    return;
                }

            case "BoxBtn":
                {
                    // With zero keys the press is ignored and the box stays clickable.
                    int keyCount = PlayerPrefs.GetInt("KEYCOUNT", 0);
                    if (keyCount == 0)
                    {
                        return;
                    }
                    keyCount--;
                    PlayerPrefs.SetInt("KEYCOUNT", keyCount);
                    showKey();
                    // Hiding the pressed button keeps the same box from being opened twice.
                    go.SetActive(false);
                    // Weighted draw: the weights of the remaining boxes are summed and a roll is
                    // taken in [0, total), since the int Random.Range excludes its max. Walking
                    // the same order, the first box whose running sum exceeds the roll wins.
                    // Example: weights 50, 30, 20 give 100; a roll of 65 passes 50, then 80 > 65
                    // picks the second box. If all weights are 0, the roll is 0 and nothing is
                    // granted or removed.
                    int allProbability = 0;
                    for (int i = 0; i < boxIndex.Count; i++)
                    {
                        allProbability += ConfigMsg.Instance.BoxProbability[boxIndex[i]];
                    }
                    int resultProbability = Random.Range(0, allProbability);
                    int tempProbability = 0;
                    for (int i = 0; i < boxIndex.Count; i++)
                    {
                        tempProbability += ConfigMsg.Instance.BoxProbability[boxIndex[i]];
                        // The prize is shown in the pressed box's parent, whichever boxIndex entry
                        // won, so the pressed slot and the drawn prize are independent.
                        if (resultProbability < tempProbability)
                        {
                            //获得该物品
                            Transform parent = go.transform.parent;
                            string effectPath = "prefab/effect/yuan";
                            // Index 0 is the skin prize only when initBox picked a skin; otherwise
                            // it pays coins like the rest.
                            if (boxIndex[i] == 0 && boxSkin != "")
                            {
                                Sprite sp = Resources.Load("tex/skin/" + boxSkin, typeof(Sprite)) as Sprite;
                                Image skinImage = parent.Find("Skin").GetComponent<Image>();
                                skinImage.overrideSprite = sp;
                                skinImage.SetNativeSize();
                                parent.Find("Coins").gameObject.SetActive(false);
                                parent.Find("Skin").gameObject.SetActive(true);
                                // Marks the skin as owned and makes it the current player skin.
                                PlayerPrefs.SetInt(boxSkin, 1);
                                PlayerPrefs.SetString("CURRENT_PLAYER", boxSkin);
                                GameObject ziseguang = Resources.Load<GameObject>("prefab/effect/ziseguang");
                                if (ziseguang)
                                {
                                    GameObject go_ziseguang = Instantiate(ziseguang, go.transform.parent);
                                    go_ziseguang.transform.localPosition = new Vector3(0, 0, 0);
                                    go_ziseguang.transform.localEulerAngles = Vector3.zero;
                                    go_ziseguang.transform.localScale = new Vector3(3, 3, 3);
                                    CommenApi.SetLayer(go_ziseguang.transform, gameObject.layer);
                                }
                                // A skin win swaps the common burst effect for a different prefab,
                                // loaded below.
                                effectPath = "prefab/effect/teshu";
                                CommenApi.LogEventVirtualCurrency("宝箱皮肤", 1, "皮肤");
                            }
                            else
                            {
                                parent.Find("Coins").gameObject.SetActive(true);
                                parent.Find("Skin").gameObject.SetActive(false);
                                parent.Find("Coins/RewardCoinsText").GetComponent<Text>().text = ConfigMsg.Instance.BoxCoins[boxIndex[i]].ToString();
                                // The coin amount comes from BoxCoins at the won index, the same
                                // value written to the label above.
                                int addCoinsVal = ConfigMsg.Instance.BoxCoins[boxIndex[i]];
                                Transform Coin_s = parent.Find("Coins/CoinImage");
                                Transform Coin_e = transform.Find("Coins/CoinImage");
                                Text CoinsText = transform.Find("Coins/coinsText").GetComponent<Text>();
                                // GetCoinsEffect reads the stored balance before UpdateCoins
                                // raises it, so the label animates up from the old total.
                                CommenApi.GetCoinsEffect(Coin_s, Coin_e, addCoinsVal, CoinsText);
                                CommenApi.UpdateCoins(addCoinsVal);
                                CommenApi.LogEventVirtualCurrency("宝箱金币", addCoinsVal, "金币");
                            }
                            GameObject yuan = Resources.Load<GameObject>(effectPath);
                            if (yuan)
                            {
                                GameObject go_yuan = Instantiate(yuan, go.transform.parent);
                                go_yuan.transform.localPosition = new Vector3(0, 0, 0);
                                go_yuan.transform.localEulerAngles = Vector3.zero;
                                go_yuan.transform.localScale = new Vector3(1, 1, 1);
                                CommenApi.SetLayer(go_yuan.transform, gameObject.layer);
                            }
                            // Removing the index keeps this prize from being drawn again; the
                            // break grants only one prize per key.
                            boxIndex.RemoveAt(i);
                            break;
                        }
                    }
                    // After the last key the key row is hidden. With every box opened, NOBtn shows
                    // at once with a new label; otherwise ADBtn shows and NOBtn follows 3 seconds
                    // later through a coroutine that the ad reward can cancel.
                    if (keyCount == 0)
                    {

                        transform.Find("Key").gameObject.SetActive(false);
                        Transform NOBtn = transform.Find("NOBtn");
                        if (boxIndex.Count == 0)
                        {
                            NOBtn.gameObject.SetActive(true);
                            NOBtn.Find("NOBtnText").GetComponent<Text>().text = LocalizationManager.Instance.GetValue("ToGame");
                        }
                        else
                        {
                            transform.Find("ADBtn").gameObject.SetActive(true);
                            StartCoroutine(CommenApi.DelayToInvoke(delegate () { NOBtn.gameObject.SetActive(true); }, 3));
                        }
                        // Logged once per emptied key row with a fixed count of 3.
                        CommenApi.LogEventSpendVirtualCurrency("开宝箱钥匙", 3, "钥匙");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 初始化宝箱
    /// </summary>
    private void initBox()
    {
        // Gathers the BoxSkins entries whose stored value is 0 and picks one at random; with none
        // unowned, boxSkin stays empty.
        boxSkin = "";
        string[] skinNames = ConfigMsg.Instance.BoxSkins;
        List<int> skinIndexs = new List<int>();
        for (int i = 0; i < skinNames.Length; i++)
        {
            if (PlayerPrefs.GetInt(skinNames[i], 0) == 0)
            {
                skinIndexs.Add(i);
            }
        }
        if (skinIndexs.Count > 0)
        {
            int index = Random.Range(0, skinIndexs.Count);
            boxSkin = skinNames[skinIndexs[index]];
        }
        Transform Boxs = transform.Find("Boxs");
        // Stagger step: box i starts scaling at i * 0.1 s and takes 0.1 s.
        var time = 0.1f;
        for (int i = 0; i < Boxs.childCount; i++)
        {
            // Indices are appended without clearing, which relies on initBox running once per
            // window, from Start.
            boxIndex.Add(i);
            Transform go = Boxs.GetChild(i);
            // Buttons stay hidden during the preview; the delayed block below enables them.
            go.Find("BoxBtn").gameObject.SetActive(false);
            if (i == 0 && boxSkin != "")
            {
                Sprite sp = Resources.Load("tex/skin/" + boxSkin, typeof(Sprite)) as Sprite;
                Image skinImage = go.Find("Skin").GetComponent<Image>();
                skinImage.overrideSprite = sp;
                skinImage.SetNativeSize();
                go.Find("Coins").gameObject.SetActive(false);
                go.Find("Skin").gameObject.SetActive(true);
                GameObject ziseguang = Resources.Load<GameObject>("prefab/effect/ziseguang");
                if (ziseguang)
                {
                    GameObject go_ziseguang = Instantiate(ziseguang, go);
                    go_ziseguang.transform.localPosition = new Vector3(0, 0, 0);
                    go_ziseguang.transform.localEulerAngles = Vector3.zero;
                    go_ziseguang.transform.localScale = new Vector3(3, 3, 3);
                    CommenApi.SetLayer(go_ziseguang.transform, gameObject.layer);
                    // The preview glow is removed after 1 s, unlike the glow created when the skin
                    // is won.
                    Destroy(go_ziseguang, 1);
                }
            }
            else
            {
                go.Find("Coins").gameObject.SetActive(true);
                go.Find("Skin").gameObject.SetActive(false);
                go.Find("Coins/RewardCoinsText").GetComponent<Text>().text = ConfigMsg.Instance.BoxCoins[i].ToString();
            }
            go.localScale = Vector3.zero;
            go.DOScale(1, time).SetDelay(i * time);
        }
        // With time 0.1 this fires 1.4 s after Start. It covers each prize with baiyun, enables
        // its button and moves each box to its parent's origin and back; each tween's completion
        // unlocks clicks.
        StartCoroutine(CommenApi.DelayToInvoke(delegate ()
        {
            for (int i = 0; i < Boxs.childCount; i++)
            {
                Transform go = Boxs.GetChild(i);
                go.Find("baiyun").gameObject.SetActive(true);
                go.Find("BoxBtn").gameObject.SetActive(true);
                go.Find("Skin").gameObject.SetActive(false);
                go.Find("Coins").gameObject.SetActive(false);
                // Two Yoyo loops of 0.5 s after a 1 s delay move each box out and back, so the
                // boxes become clickable about 2 s after this block runs.
                go.DOLocalMove(Vector3.zero, 0.5f).SetDelay(1).SetLoops(2, LoopType.Yoyo).OnComplete(delegate () { unclick = false; });
            }
        }, time * 9 + 0.5f));
    }

    /// <summary>
    /// Redraws the key row from the stored count and hides both exit buttons. Child i's second
    /// child is lit when i &lt; keyCount; e.g. 2 keys with 3 slots lights the first two.
    /// </summary>
    private void showKey()
    {
        int keyCount = PlayerPrefs.GetInt("KEYCOUNT", 0);
        transform.Find("NOBtn").gameObject.SetActive(false);
        transform.Find("ADBtn").gameObject.SetActive(false);
        Transform Key = transform.Find("Key");
        Key.gameObject.SetActive(true);
        for (int i = 0; i < Key.childCount; i++)
        {
            if (i < keyCount)
            {
                Key.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                Key.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }
    }

}
