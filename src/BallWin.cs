/*
 * Runs the ball shop panel. It shows ball skins as toggles, previews the selected one, and lets
 * the player buy it with coins or earn coins from a rewarded ad. Ownership is a PlayerPrefs int
 * stored under the skin's name (1 means owned). The equipped ball is CURRENT_BALL and the coin
 * balance is COINS. Selecting a skin sets currentSkinToggle, which both the purchase click and
 * showBtn depend on, and showBtn refreshes the buy and ad buttons after every change.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using DG.Tweening;

// 小球商店面板
public class BallWin : MonoBehaviour {
    private ScrollViewPage scrollPage;
    private int currentPageIndex;
    private Toggle currentSkinToggle;
    // 小球价格
    private Dictionary<string, int> Price=ConfigMsg.Instance.BallPrice;

    // 点击看视频，增加金币
    private const int addCoinCount = 300;

    // Use this for initialization
    void Start () {
        // Marks the default ball as always owned.
        PlayerPrefs.SetInt("ball01", 1);

        Button[] componentsInChildren=transform.GetComponentsInChildren<Button>(true);
        for(int i=0;i<componentsInChildren.Length;i++){
            // Every button, including inactive ones, goes to onClick, which dispatches on the
            // GameObject's name.
            UIEventListener.Get(componentsInChildren[i].gameObject).onClick=this.onClick;
        }

        string currentBall = PlayerPrefs.GetString("CURRENT_BALL", "ball01");
        Sprite bgSprite=Resources.Load("tex/skin/itembg0", typeof(Sprite)) as Sprite;
        Toggle[] toggles=transform.GetComponentsInChildren<Toggle>(true);
        for(int i=0;i<toggles.Length;i++){
            Toggle toggle=toggles[i];
            toggle.onValueChanged.AddListener((isOn)=>{
                OnToggleClick(toggle, isOn);
            });
            // The listener is attached first, so setting isOn here fires OnToggleClick. That makes
            // the saved ball currentSkinToggle and shows its preview.
            if(!string.IsNullOrEmpty(currentBall) && toggle.name==currentBall){
                toggle.isOn=true;
            }
            // Tab toggles under TabBtn are skipped. Unowned skins get the locked background and a
            // visible coin badge.
            if(toggle.transform.parent.name!="TabBtn"){
                Transform coinTran=toggle.transform.Find("coin");
                if(PlayerPrefs.GetInt(toggle.name, 0)==0){
                    Image img=toggle.transform.Find("bg").GetComponent<Image>();
                    img.overrideSprite=bgSprite;
                    img.SetNativeSize();
                    coinTran?.gameObject.SetActive(true);
                }else{
                    coinTran?.gameObject.SetActive(false);
                }
            }
        }

        scrollPage=GetComponentInChildren<ScrollViewPage>();
        scrollPage.OnPageChange=this.OnPageChange;

        Text[] texts=transform.GetComponentsInChildren<Text>(true);
        for(int i=0;i<texts.Length;i++){
            if(texts[i].name=="Tab1Label"){
                texts[i].text=LocalizationManager.Instance.GetValue("BallTab1");
            }else if(texts[i].name=="Tab2Label"){
                texts[i].text=LocalizationManager.Instance.GetValue("BallTab2");
            }else if(texts[i].name=="coinsText"){
                texts[i].text=PlayerPrefs.GetInt("COINS", 0).ToString();
            }else if(texts[i].name=="priceText"){
                // The label's grandparent carries the skin name that serves as the price key.
                texts[i].text=Price[texts[i].transform.parent.parent.name].ToString();
            }else if(texts[i].name=="CoinBuyBtnText"){
                texts[i].text="0";
            }else if(texts[i].name=="AddCoinBtnText"){
                texts[i].text="+"+addCoinCount;
            }
        }

        showBtn();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnPageChange(int index){
        currentPageIndex=index;
    }

    public void onClick(GameObject go, PointerEventData ed){
        string goName=go.name;
        if(goName=="CloseBtn"){
            game.Instance.setBall(null);
            GameUI2d.Instance.showMainBtns(true);
            Destroy(gameObject);
        }else if(goName=="MoreBtn"){
            CommenApi.ShowTips(LocalizationManager.Instance.GetValue("More"), Vector3.zero);
        }else if(goName=="CoinBuyBtn"){// 金币购买
            // showBtn disables this button when coins are short, and it is shown only for unowned
            // skins.
            if(!go.GetComponent<Button>().interactable){
                return;
            }
            // 更新金币
            PlayerPrefs.SetInt(currentSkinToggle.name, 1);
            PlayerPrefs.SetString("CURRENT_BALL", currentSkinToggle.name);
            CommenApi.UpdateCoins(-Price[currentSkinToggle.name]);
            transform.Find("Coins/coinsText").GetComponent<Text>().text=PlayerPrefs.GetInt("COINS", 0).ToString();

            // 更换显示
            Sprite bgSprite=Resources.Load("tex/skin/itembg1", typeof(Sprite)) as Sprite;
            Image img=currentSkinToggle.transform.Find("bg").GetComponent<Image>();
            img.overrideSprite=bgSprite;
            img.SetNativeSize();
            currentSkinToggle.transform.Find("coin")?.gameObject.SetActive(false);

            showBtn();
            CommenApi.LogEventSpendVirtualCurrency("购买球球", Price[currentSkinToggle.name], "金币");
            CommenApi.LogEventVirtualCurrency("购买球球", 1, "球球");
        }else if(goName=="AddCoinBtn"){
            // Coins are granted only inside the ad's reward callback.
            TpTTAd.GetInstance().ShowRewardAd("Shopcoins", ()=>{
                CommenApi.UpdateCoins(addCoinCount);
                transform.Find("Coins/coinsText").GetComponent<Text>().text=PlayerPrefs.GetInt("COINS", 0).ToString();
                showBtn();
                CommenApi.LogEventVirtualCurrency("商店获取300金币", addCoinCount, "金币");
            });
        }
    }

    // Toggle选中
    private void OnToggleClick(Toggle toggle, bool isOn){
        // Tab toggles only restyle their label: white at 36 when on, dark red at 30 when off.
        if(toggle.transform.parent.name=="TabBtn"){// 选项卡按钮
            Text text=toggle.transform.GetComponentInChildren<Text>();
            if(isOn){
                text.color=new Color(1,1,1);
                text.fontSize=36;
            }else{
                text.color=new Color(156/255f,63/255f,63/255f);
                text.fontSize=30;
            }
            return;
        }
        if(isOn){
            currentSkinToggle=toggle;
            // Previewing an unowned skin does not equip it; an owned skin is equipped as soon as
            // it is selected.
            if(PlayerPrefs.GetInt(toggle.name, 0)==1){
                PlayerPrefs.SetString("CURRENT_BALL", toggle.name);
            }
            
            Transform oldCh=transform.Find("UI/ball");
            if(oldCh!=null){
                // Destroy is deferred, so detaching first keeps a later Find("UI/ball") from
                // returning the dying preview.
                oldCh.parent=null;
                Destroy(oldCh.gameObject);
            }

            GameObject ballprefab=Resources.Load<GameObject>("prefab/ball/"+toggle.name);
            if(ballprefab!=null){
                GameObject ball=Instantiate(ballprefab, transform.Find("UI"));
                // The large offset and scale fit the model into the panel's UI space.
                ball.transform.localPosition=new Vector3(0,600,-200);
                ball.transform.localScale=new Vector3(500,500,500);
                ball.name="ball";
                CommenApi.SetLayer(ball.transform, gameObject.layer);
                Rigidbody rb=ball.GetComponent<Rigidbody>();
                if(rb!=null){
                    rb.useGravity=false;
                }

                // Spins one full turn every 4 s, at constant speed, looping forever.
                ball.transform.DOLocalRotate(new Vector3(0, 360, 0), 4, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
            }

            showBtn();
        }
    }

    private void showBtn(){
        Transform buyBtn=transform.Find("UI/TabWin/CoinBuyBtn");
        Transform addCoinBtn=transform.Find("UI/TabWin/AddCoinBtn");
        addCoinBtn.gameObject.SetActive(true);
        // For an unowned selection, the buy button shows the price and the ad button moves to
        // x=170. Otherwise the buy button is hidden and the ad button is centered at 0.
        if(currentSkinToggle!=null && PlayerPrefs.GetInt(currentSkinToggle.name, 0)==0){
            buyBtn.gameObject.SetActive(true);
            buyBtn.GetComponentInChildren<Text>().text=Price[currentSkinToggle.name].ToString();
            addCoinBtn.localPosition=new Vector3(170, addCoinBtn.localPosition.y, addCoinBtn.localPosition.z);
            // Buying is enabled only when COINS is at least the price: 299 against a price of 300
            // disables it.
            if(PlayerPrefs.GetInt("COINS", 0)<Price[currentSkinToggle.name]){
                buyBtn.GetComponent<Button>().interactable=false;
            }else{
                buyBtn.GetComponent<Button>().interactable=true;
            }
        }else{
            buyBtn.gameObject.SetActive(false);
            addCoinBtn.localPosition=new Vector3(0, addCoinBtn.localPosition.y, addCoinBtn.localPosition.z);
        }
    }
}
