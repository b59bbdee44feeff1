using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The HUD: coins, the main buttons, the skip button and the game's sounds. Windows open under it.
/// </summary>
public class GameUI2d : MonoBehaviour
{
    public static GameUI2d Instance;
    // 奖励关卡中临时获得的金币
    public int coinsTempCount = 0;
    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        foreach (Button button in transform.GetComponentsInChildren<Button>(true))
        {
            UIEventListener.Get(button.gameObject).onClick = onClick;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick(GameObject go, PointerEventData ed)
    {
        switch (go.name)
        {
            case "SignBtn":
                CommenApi.Instance.LoadWin<SignWin>("prefab/win/SignWin", transform);
                break;
            case "SkinBtn":
                showMainBtns(false);
                CommenApi.Instance.LoadWin<SkinWin>("prefab/win/SkinWin", transform);
                break;
            case "BallBtn":
                showMainBtns(false);
                CommenApi.Instance.LoadWin<BallWin>("prefab/win/BallWin", transform);
                break;
            case "SkipBtn":
                TpTTAd.GetInstance().ShowRewardAd("Skip", () =>
                {
                    game.Instance.gameNext();
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows COINS, or the coins gathered in a bonus row when temp.
    /// </summary>
    public void UpdateCoins(bool temp = false)
    {
        int coins = temp ? coinsTempCount : PlayerPrefs.GetInt("COINS", 0);
        transform.Find("Coins/coinsText").GetComponent<Text>().text = coins.ToString();
    }

    /// <summary>
    /// Plays the clip over any other.
    /// </summary>
    public void PlayOneShot(string path)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>(path));
    }

    /// <summary>
    /// Replaces the clip playing.
    /// </summary>
    public void playSound(string path)
    {
        audioSource.clip = Resources.Load<AudioClip>(path);
        audioSource.Play();
    }

    public void showMainBtns(bool show)
    {
        transform.Find("SignBtn").gameObject.SetActive(show);
        transform.Find("SkinBtn").gameObject.SetActive(show);
        transform.Find("BallBtn").gameObject.SetActive(show);
        UpdateCoins();
        transform.Find("SignBtn/Tanhao").gameObject.SetActive(SignWin.IsCanSign() || SignWin.IsTaskCanClaim() || SignWin.IsAchievementCanClaim());
    }

    public void showSkipBtn(bool show)
    {
        transform.Find("SkipBtn").gameObject.SetActive(show);
    }
}
