/*
 * Offers the first gift skin the player does not own, which can be claimed by watching a rewarded
 * ad or declined. Start routes every child button, inactive ones included, to onClick, then picks
 * the skin, shows its sprite and sets both captions from LocalizationManager. Either choice ends
 * with game.gameNext and the window destroying itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Offers the first GiftSkins skin not owned; claiming it plays a rewarded ad first. Either button
/// goes on to the next level.
/// </summary>
public class GiftWin : MonoBehaviour
{
    private string giftSkin = "";

    // Use this for initialization
    void Start()
    {
        foreach (Button button in transform.GetComponentsInChildren<Button>(true))
        {
            UIEventListener.Get(button.gameObject).onClick = onClick;
        }

        foreach (string key in ConfigMsg.Instance.GiftSkins)
        {
            // A key whose PlayerPrefs value is 0, or that was never set, counts as not owned;
            // claiming sets it to 1.
            if (PlayerPrefs.GetInt(key, 0) == 0)
            {
                giftSkin = key;
                break;
            }
        }
        Sprite sp = Resources.Load("tex/skin/" + giftSkin, typeof(Sprite)) as Sprite;
        Image skinImage = transform.Find("Skin").GetComponent<Image>();
        skinImage.overrideSprite = sp;
        skinImage.SetNativeSize();

        foreach (Text text in transform.GetComponentsInChildren<Text>(true))
        {
            if (text.name == "ClaimBtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("Claim");
            }
            else if (text.name == "NOBtnText")
            {
                text.text = LocalizationManager.Instance.GetValue("NoThanks");
            }
        }
    }

    public void onClick(GameObject go, PointerEventData ed)
    {
        switch (go.name)
        {
            case "ClaimBtn":
                // The grant sits inside the callback, which TpTTAd runs only for a finished video,
                // so an unfinished ad leaves the window open and the level unchanged.
                TpTTAd.GetInstance().ShowRewardAd("Gift", () =>
                {
                    PlayerPrefs.SetInt(giftSkin, 1);
                    // Set before gameNext, so the setPlayer that loadLevel runs spawns the new
                    // skin at once.
                    PlayerPrefs.SetString("CURRENT_PLAYER", giftSkin);
                    CommenApi.LogEventVirtualCurrency("礼包皮肤", 1, "皮肤");
                    game.Instance.gameNext();
                    Destroy(gameObject);
                });
                break;
            case "NOBtn":
                game.Instance.gameNext();
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }
}
