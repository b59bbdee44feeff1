/*
 * Failure panel: on Start it routes every child button's click to onClick and chooses a layout
 * from game.Instance.sepLevel. Above 2 it offers Continue with a five-second countdown that
 * restarts the level when it runs out, and shows NOBtn after three seconds; otherwise it shows
 * only Again. Text labels are filled by child name, coins and key icons come from PlayerPrefs, and
 * every exit path calls into game.Instance and then destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailWin : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Passing true includes inactive buttons such as NOBtn and ContinueBtn, so they respond
        // once they are shown later.
        foreach (Button t in transform.GetComponentsInChildren<Button>(true))
        {
            UIEventListener.Get(t.gameObject).onClick = onClick;
        }

        if (game.Instance.sepLevel > 2)
        {
            transform.Find("AgainBtn").gameObject.SetActive(false);
            transform.Find("ContinueBtn").gameObject.SetActive(true);
            transform.Find("NOBtn").gameObject.SetActive(false);
            // NOBtn is hidden at first and appears after 3 seconds; the coroutine runs on this
            // object, so it stops if the panel is destroyed first.
            StartCoroutine(CommenApi.DelayToInvoke(() =>
            {
                transform.Find("NOBtn").gameObject.SetActive(true);
            }, 3f));
            count = 5;
            transform.Find("CountDown").gameObject.SetActive(true);
            CountDownText = transform.Find("CountDown/CountDownText").GetComponent<Text>();
            FillAmount = transform.Find("CountDown/FillAmount").GetComponent<Image>();
            CountDownText.text = count.ToString();
            FillAmount.fillAmount = 1;
            // First tick after 1 s, then every second: count 5 shows 4, 3, 2, 1, and the fifth
            // tick reaches 0 and restarts the level.
            InvokeRepeating("CountDown", 1, 1);
        }
        else
        {
            transform.Find("AgainBtn").gameObject.SetActive(true);
            transform.Find("ContinueBtn").gameObject.SetActive(false);
            transform.Find("NOBtn").gameObject.SetActive(false);
        }

        // Inactive texts are included so the labels inside hidden buttons and the countdown are
        // also filled.
        foreach (Text text in transform.GetComponentsInChildren<Text>(true))
        {
            if (text.name == "coinsText")
            {
                text.text = PlayerPrefs.GetInt("COINS", 0).ToString();
            }
            else if (text.name == "FailTitleText")
            {
                text.text = LocalizationManager.Instance.GetValue("Failed");
            }
            else if (text.name == "AgainBtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("Restart");
            }
            else if (text.name == "ContinueBtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("Continue");
            }
            else if (text.name == "NOBtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("NoThanks");
            }
        }

        GameUI2d.Instance.showSkipBtn(false);
        showKey();
    }

    private int count = 0;
    private Text CountDownText;
    private Image FillAmount;
    private void CountDown()
    {
        count--;
        
        if (count > 0)
        {
            CountDownText.text = count.ToString();
        }
        else
        {
            game.Instance.gameAgain();
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // count is still 0 when there is no countdown, and FillAmount is then never assigned, so
        // this guard keeps Update away from it; draining deltaTime/5 each frame empties the bar in
        // about 5 seconds.
        if (count > 0)
        {
            FillAmount.fillAmount -= Time.deltaTime / 5;
        }
    }

    public void onClick(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        switch (go.name)
        {
            // Declining and restarting both end the same way: the level restarts and the panel is
            // removed.
            case "AgainBtn":
            case "NOBtn":
                game.Instance.gameAgain();
                Destroy(gameObject);
                break;
            case "ContinueBtn":
                // The countdown stops while the ad is open, so it cannot restart the level under
                // the ad callback; the object is destroyed only in that callback.
                CancelInvoke("CountDown");
                TpTTAd.GetInstance().ShowRewardAd("Revival", () =>
                {
                    game.Instance.gameContinue();
                    Destroy(gameObject);
                });
                // NOBtn is shown at once so the player can still decline before the 3-second delay
                // has passed.
                transform.Find("NOBtn").gameObject.SetActive(true);
                break;
        }
    }

    private void showKey()
    {
        var key = PlayerPrefs.GetInt("KEYCOUNT", 0);
        var t = transform.Find("Key");
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; i++)
        {
            if (i < key)
            {
                // Child index 1 of each key slot is lit for slots below the stored count; with 2
                // keys and 3 slots, slots 0 and 1 are lit and slot 2 is off.
                t.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                t.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
