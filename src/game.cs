using UnityEngine;

/// <summary>
/// The game on the scene's "game" object: loads levels, spawns the player and the ball, kicks on a
/// touch and moves between the rows of levelData.
/// </summary>
public class game : MonoBehaviour
{
    public static game Instance;

    // wait:球在脚下 start:球在飞行 over:飞行结束
    public enum gameState
    {
        wait,
        start,
        over,
    }

    public gameState State = gameState.wait;
    public PlayerController player;
    public BallController ball;
    public ConfigMsg.GameLevelData leveldata;
    public int playBallCount = 0;
    public int sepLevel = 1;
    private Transform levelRoot;
    private const float kickSpeed = 20f;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        CommenApi.Instance.LoadWin<GameUI2d>("prefab/win/GameUI2d", null);
        loadLevel(PlayerPrefs.GetInt("LEVELID", 1));
    }

    // Update is called once per frame
    void Update()
    {
        // A touch on the pitch kicks only while the ball waits at the foot and no window is open.
        if (State == gameState.wait && GameUI2d.Instance.transform.Find("SignBtn").gameObject.activeSelf && Input.GetMouseButtonUp(0))
        {
            playBallCount++;
            SignWin.SetAchievementValue(6, SignWin.GetAchievementValue(6) + 1);
            Transform target = CommenApi.FindChildWithTag("target", levelRoot);
            ball.GetComponent<Collider>().enabled = true;
            ball.GetComponent<Rigidbody>().velocity = (target.position - ball.transform.position).normalized * kickSpeed;
            State = gameState.start;
        }
    }

    /// <summary>
    /// Builds the row's stages under a new level root and resets the row's counters.
    /// </summary>
    private void loadLevel(int id)
    {
        leveldata = ConfigMsg.Instance.GetLevelDataById(id);
        PlayerPrefs.SetInt("LEVELID", id);
        // 大关内的第几小关
        sepLevel = 0;
        for (int i = 1; i <= id; i++)
        {
            ConfigMsg.GameLevelData data = ConfigMsg.Instance.GetLevelDataById(i);
            if (data != null && data.Level == leveldata.Level)
            {
                sepLevel++;
            }
        }

        if (levelRoot != null)
        {
            Destroy(levelRoot.gameObject);
        }
        levelRoot = CommenApi.AddChildObj("level", transform);
        for (int i = 0; i < leveldata.Stage.Count; i++)
        {
            GameObject stage = Instantiate(Resources.Load<GameObject>("prefab/stage/" + leveldata.Stage[i]), levelRoot);
            stage.transform.localPosition = new Vector3(0, 0, leveldata.StagePlace[i]);
        }

        playBallCount = 0;
        GameUI2d.Instance.coinsTempCount = 0;
        GameUI2d.Instance.showMainBtns(true);
        GameUI2d.Instance.showSkipBtn(leveldata.Skip == 1);
        setPlayer();
    }

    /// <summary>
    /// Replaces the player with the worn skin, then gives it a new ball.
    /// </summary>
    public void setPlayer()
    {
        if (player != null)
        {
            player.transform.parent = null;
            Destroy(player.gameObject);
        }
        string currentPlayer = PlayerPrefs.GetString("CURRENT_PLAYER", "player01");
        GameObject obj = Instantiate(Resources.Load<GameObject>("prefab/player/" + currentPlayer), transform);
        obj.name = currentPlayer;
        player = obj.AddComponent<PlayerController>();
        player.daiji();
        setBall(null);
    }

    /// <summary>
    /// Replaces the ball at the player's foot with the named ball, or the worn one for null.
    /// </summary>
    public void setBall(string name)
    {
        if (ball != null)
        {
            ball.transform.parent = null;
            Destroy(ball.gameObject);
        }
        string currentBall = name ?? PlayerPrefs.GetString("CURRENT_BALL", "ball01");
        Transform child = CommenApi.FindChildWithName("wq", player.transform);
        GameObject obj = Instantiate(Resources.Load<GameObject>("prefab/ball/" + currentBall), child);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = new Vector3(2, 2, 2);
        obj.name = currentBall;
        ball = obj.AddComponent<BallController>();
        initBall();
    }

    /// <summary>
    /// The ball waits at the player's foot for the next kick.
    /// </summary>
    public void initBall()
    {
        State = gameState.wait;
    }

    public void gameSuccess()
    {
        SignWin.SetTaskValue(1, SignWin.GetTaskValue(1) + 1);
        SignWin.SetAchievementValue(1, SignWin.GetAchievementValue(1) + 1);
        CommenApi.Instance.LoadWin<SuccessWin>("prefab/win/SuccessWin", GameUI2d.Instance.transform);
    }

    public void gameFail()
    {
        CommenApi.Instance.LoadWin<FailWin>("prefab/win/FailWin", GameUI2d.Instance.transform);
    }

    /// <summary>
    /// The big level starts again from its first row.
    /// </summary>
    public void gameAgain()
    {
        for (int i = 1; i <= leveldata.Id; i++)
        {
            ConfigMsg.GameLevelData data = ConfigMsg.Instance.GetLevelDataById(i);
            if (data != null && data.Level == leveldata.Level)
            {
                loadLevel(i);
                return;
            }
        }
    }

    /// <summary>
    /// The same row is played again.
    /// </summary>
    public void gameContinue()
    {
        loadLevel(leveldata.Id);
    }

    /// <summary>
    /// The next row, or row 1 after the last; leaving a big level counts a win.
    /// </summary>
    public void gameNext()
    {
        int nextId = leveldata.Id + 1;
        if (nextId > ConfigMsg.Instance.GetMaxLevelId())
        {
            nextId = 1;
        }
        if (ConfigMsg.Instance.GetLevelDataById(nextId).Level != leveldata.Level)
        {
            SignWin.SetTaskValue(2, SignWin.GetTaskValue(2) + 1);
            SignWin.SetAchievementValue(2, SignWin.GetAchievementValue(2) + 1);
            CommenApi.LogEventLevelPass(leveldata.Level);
        }
        loadLevel(nextId);
    }
}
