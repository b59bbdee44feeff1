/*
 * Runs the skin shop window. It marks skins as owned or locked from PlayerPrefs flags keyed by
 * toggle name, spawns a dancing 3D preview of the selected skin, and lets the player buy page-0
 * skins with coins or earn coins from a reward ad. Start wires the button and toggle events,
 * styles locked items and localizes the labels. Toggle changes, page swipes and purchases all end
 * in showBtn, which recomputes the buy and add-coin buttons from currentPageIndex,
 * currentSkinToggle and the COINS balance. Tabs and pages are linked both ways: a tab toggle moves
 * the scroll view, and a page change turns on the matching tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SkinWin : MonoBehaviour
{
    /// <summary>
    /// Saved skin name read in Start; it is used only to pre-select the matching toggle.
    /// </summary>
    private string currentPlayer = null;
    /// <summary>
    /// Coin price per skin name, taken from config when the component is created; every lookup uses
    /// the indexer, so a skin name missing from it throws.
    /// </summary>
    private Dictionary<string, int> Price=ConfigMsg.Instance.CoinSkinPrice;
    private ScrollViewPage scrollPage;
    /// <summary>
    /// Page shown by the scroll view; it stays 0 until the first page change, so page 0's buttons
    /// are the starting state.
    /// </summary>
    private int currentPageIndex;
    /// <summary>
    /// Last skin toggle turned on; it is null until one is, which showBtn checks for and the buy
    /// click needs to be set.
    /// </summary>
    private Toggle currentSkinToggle;
    private const int addCoinCount = 300;
    void Start()
    {
        // The two starter skins are flagged owned (1) every time the window opens, so they never
        // show as locked.
        PlayerPrefs.SetInt("player01", 1);
        PlayerPrefs.SetInt("player02", 1);

        // Passing true includes inactive children, so buttons on hidden pages are wired too.
        foreach (var button in transform.GetComponentsInChildren<Button>(true))
        {
            UIEventListener.Get(button.gameObject).onClick = onClick;
        }

        currentPlayer = PlayerPrefs.GetString("CURRENT_PLAYER", "player01");

        Sprite item = Resources.Load("tex/skin/itembg0", typeof(Sprite)) as Sprite;

        foreach (var toggle in transform.GetComponentsInChildren<Toggle>(true))
        {
            // The listener is added before isOn is set below, so pre-selecting the saved skin
            // fires OnToggleClick and spawns its preview.
            toggle.onValueChanged.AddListener((isOn) =>
            {
                OnToggleClick(toggle, isOn);
            });
            if (!string.IsNullOrEmpty(currentPlayer))
            {
                if (toggle.name == currentPlayer)
                    toggle.isOn = true;
            }
            // Toggles under TabBtn are page tabs; every other toggle is a skin item whose parent
            // is named by its page index.
            if (toggle.transform.parent.name != "TabBtn")
            {
                Transform coin = toggle.transform.Find("coin");
                // Flag 0 means not owned: the item gets the locked background and the coin badge,
                // and its picture is blacked out except on page "0".
                if (PlayerPrefs.GetInt(toggle.name, 0) == 0)
                {
                    Image bg = toggle.transform.Find("bg").GetComponent<Image>();
                    bg.overrideSprite = item;
                    bg.SetNativeSize();
                    if (toggle.transform.parent.name != "0")
                        toggle.transform.Find("skin").GetComponent<Image>().color = Color.black;
                    if (coin != null)
                        coin.gameObject.SetActive(true);
                }
                else
                {
                    if (coin != null)
                        coin.gameObject.SetActive(false);
                }
            }
        }

        // Assigned after the toggle loop, so toggle events fired during that loop see scrollPage
        // as null.
        scrollPage = GetComponentInChildren<ScrollViewPage>();
        scrollPage.OnPageChange = OnPageChange;

        foreach (var text in transform.GetComponentsInChildren<Text>(true))
        {
            if (text.name == "Tab1Label")
            {
                text.text = LocalizationManager.Instance.GetValue("SkinTab1");
            }
            else if (text.name == "Tab2Label")
            {
                text.text = LocalizationManager.Instance.GetValue("SkinTab2");
            }
            else if (text.name == "Tab3Label")
            {
                text.text = LocalizationManager.Instance.GetValue("SkinTab3");
            }
            else if (text.name == "coinsText")
            {
                text.text = PlayerPrefs.GetInt("COINS", 0).ToString();
            }
            else if (text.name == "priceText")
            {
                // A priceText sits two levels below its skin toggle, so the grandparent's name is
                // the price key.
                text.text = Price[text.transform.parent.parent.name].ToString();
            }
            else if (text.name == "CoinBuyBtnText")
            {
                text.text ="0";
            }
            else if (text.name == "AddCoinBtnText")
            {
                text.text = "+"+ addCoinCount;
            }
        }
        // Sets the initial button state for page 0 and for whatever skin the pre-selection chose.
        showBtn();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnPageChange(int index)
    {
        currentPageIndex = index;
        // Turning on the tab named by the index drives that tab's highlight through OnToggleClick.
        transform.Find("UI/TabBtn/"+index).GetComponent<Toggle>().isOn = true;
        showBtn();
    }

    public void onClick(GameObject go, PointerEventData ed)
    {
        switch (go.name)
        {
            case "CloseBtn":
                {
                    game.Instance.setPlayer();
                    GameUI2d.Instance.showMainBtns(true);
                    Destroy(gameObject);
                }
                break;
            case "CoinBuyBtn":
                {
                    // The handler is called through UIEventListener rather than the Button itself,
                    // so this check keeps a disabled button from buying.
                    if (go.GetComponent<Button>().interactable == false)
                        break;
                    // Marks the skin owned and equipped, then deducts its price; the price key is
                    // the toggle name, as in showBtn.
                    PlayerPrefs.SetInt(currentSkinToggle.name, 1);
                    PlayerPrefs.SetString("CURRENT_PLAYER", currentSkinToggle.name);
                    CommenApi.UpdateCoins(-Price[currentSkinToggle.name]);
                    transform.Find("Coins/coinsText").GetComponent<Text>().text = PlayerPrefs.GetInt("COINS", 0).ToString();
                    // Swaps in the owned background and hides the coin badge, undoing the locked
                    // look set in Start.
                    Sprite item = Resources.Load("tex/skin/itembg1", typeof(Sprite)) as Sprite;
                    Image bg = currentSkinToggle.transform.Find("bg").GetComponent<Image>();
                    bg.overrideSprite = item;
                    bg.SetNativeSize();
                    if (currentSkinToggle.transform.Find("coin") != null)
                        currentSkinToggle.transform.Find("coin").gameObject.SetActive(false);
                    // With the skin now owned, showBtn hides the buy button.
                    showBtn();
                    //买皮肤
                    CommenApi.LogEventSpendVirtualCurrency("购买皮肤", Price[currentSkinToggle.name], "金币");
                    CommenApi.LogEventVirtualCurrency("购买皮肤", 1, "皮肤");
                }
                break;
            case "AddCoinBtn":
                {
                    // Coins are granted only when TpTTAd invokes this callback for the shown ad.
                    TpTTAd.GetInstance().ShowRewardAd("Shopcoins", () =>
                    {
                        CommenApi.UpdateCoins(addCoinCount);
                        transform.Find("Coins/coinsText").GetComponent<Text>().text = PlayerPrefs.GetInt("COINS", 0).ToString();
                        showBtn();
                        CommenApi.LogEventVirtualCurrency("商店获取300金币",addCoinCount, "金币");
                    });
                }
                break;
            default:
                break;
        }
    }

    private void OnToggleClick(Toggle toggle, bool isOn)
    {
        // Tab toggles: the selected tab is white at size 36, the others dark red at size 30; a
        // tab's name must parse as an int page index, for example tab "1" scrolls to page 1.
        if (toggle.transform.parent.name == "TabBtn")
        {
            Text toggleText = toggle.transform.GetComponentInChildren<Text>();
            if (isOn)
            {
                toggleText.color = new Color(1f, 1f, 1f);
                toggleText.fontSize = 36;
                // scrollPage is still null while Start's toggle loop runs.
                if (scrollPage != null)
                    scrollPage.SetCurIndex(int.Parse(toggle.name));
            }
            else
            {
                toggleText.color = new Color(156f / 255, 63f / 255, 63f / 255);
                toggleText.fontSize = 30;
            }
            return;
        }
        // Turn-off events for skin toggles are ignored.
        if (isOn)
        {
            currentSkinToggle = toggle;
            // Only owned skins become the saved choice; a locked one is only previewed.
            if (PlayerPrefs.GetInt(toggle.name, 0) == 1)
                PlayerPrefs.SetString("CURRENT_PLAYER", toggle.name);
            Transform trans = transform.Find("UI/player");
            if (trans != null)
            {
                // Destroy takes effect at the end of the frame, so the old model is detached first
                // to keep Find("UI/player") from still returning it.
                trans.parent = null;
                Destroy(trans.gameObject);
            }
            GameObject pgo = Resources.Load<GameObject>("prefab/player/" + toggle.name);
            if (pgo != null)
            {
                GameObject player = GameObject.Instantiate(pgo, transform.Find("UI"));
                // Places the preview inside the UI, turned 180 degrees about Y and scaled by 200.
                player.transform.localPosition = new Vector3(0, 515, -200);
                player.transform.localEulerAngles = new Vector3(0, 180, 0);
                player.transform.localScale = new Vector3(200, 200, 200);
                player.name = "player";
                CommenApi.SetLayer(player.transform, gameObject.layer);
                // Locked skins outside page "0" are drawn with the black material, matching the
                // blacked-out icon from Start.
                if (PlayerPrefs.GetInt(toggle.name, 0) == 0 && toggle.transform.parent.name != "0")
                {
                    Renderer renderer = player.GetComponentInChildren<Renderer>();
                    if (blackShader == null)
                        blackShader = Resources.Load<Shader>("shaders/Mobile-VertexLitExBlack");
                    if (blackMaterial == null)
                        blackMaterial = new Material(blackShader);
                    renderer.material = blackMaterial;
                }
                Animation anim = player.GetComponent<Animation>();
                // The int overload of Random.Range excludes the upper bound, so this picks tiaowu1
                // to tiaowu5; a model without that clip is not animated here.
                int danceIndex = Random.Range(1, 6);
                string clipName = "tiaowu" + danceIndex;
                if (anim && anim.GetClip(clipName) != null)
                {
                    anim.wrapMode = WrapMode.Loop;
                    anim.GetClip(clipName).wrapMode = WrapMode.Loop;
                    anim.Play(clipName);
                }
            }
            showBtn();
        }
    }
    private Shader blackShader;
    /// <summary>
    /// Static, so it outlives this window and is built once, then reused by later windows.
    /// </summary>
    private static Material blackMaterial;
    /// <summary>
    /// Recomputes the two shop buttons; both are shown only on page 0.
    /// </summary>
    private void showBtn()
    {
        Transform CoinBuyBtn = transform.Find("UI/TabWin/CoinBuyBtn");
        Transform AddCoinBtn = transform.Find("UI/TabWin/AddCoinBtn");
        if (currentPageIndex == 0)
        {
            AddCoinBtn.gameObject.SetActive(true);
            // The buy button appears only for an unowned skin on page 0 and is disabled when coins
            // are short, for example 250 coins against a price of 300.
            if (currentSkinToggle != null && currentSkinToggle.transform.parent.name == currentPageIndex.ToString() && PlayerPrefs.GetInt(currentSkinToggle.name, 0) == 0)
            {
                CoinBuyBtn.gameObject.SetActive(true);
                CoinBuyBtn.GetComponentInChildren<Text>().text =Price[currentSkinToggle.name].ToString();
                if (PlayerPrefs.GetInt("COINS", 0) < Price[currentSkinToggle.name])
                {
                    CoinBuyBtn.GetComponent<Button>().interactable = false;
                }
                else
                {
                    CoinBuyBtn.GetComponent<Button>().interactable = true;
                }
                // With both buttons shown, the add-coin button moves to x 170; when it is alone,
                // it is centered at x 0.
                AddCoinBtn.localPosition = new Vector3(170, AddCoinBtn.localPosition.y, AddCoinBtn.localPosition.z);
            }

            else
            {
                CoinBuyBtn.gameObject.SetActive(false);
                AddCoinBtn.localPosition = new Vector3(0, AddCoinBtn.localPosition.y, AddCoinBtn.localPosition.z);
            }
        }
        else
        {
            CoinBuyBtn.gameObject.SetActive(false);
            AddCoinBtn.gameObject.SetActive(false);
        }
    }
}
