/// <summary>
/// 记录数据
/// </summary>
public class GameRecord
{
    /// <summary>
    /// 记录的关卡ＩＤ
    /// </summary>
    public const string LEVELID = "LEVELID";

    /// <summary>
    /// 通关信号
    /// </summary>
    public const string GAME_PASS = "GAME_PASS";

    /// <summary>
    /// 记录的总金币数
    /// </summary>
    public const string COINS = "COINS";

    /// <summary>
    /// 是否买断去广告
    /// </summary>
    public const string BUY_NO_AD = "BUY_NO_AD";

    /// <summary>
    /// 观看的插屏广告次数
    /// </summary>
    public const string LOOK_INTER_ADS = "LOOK_INTER_ADS";


    /// <summary>
    /// 钥匙数量
    /// </summary>
    public const string KEYCOUNT = "KEYCOUNT";


    /// <summary>
    /// The constant is named SOUND but its stored key is "SOUND_MUTE"; code reading or writing
    /// saved data must use the string value, not the constant name.
    /// </summary>
    public const string SOUND = "SOUND_MUTE";

    /// <summary>
    /// Stores the random scene list under this key; changing any key string leaves data saved under
    /// the old string unread.
    /// </summary>
    public const string RAND_SCENE_LIST = "RAND_SCENE_LIST";


    /// <summary>
    /// Vibration setting key; renaming the string resets the saved setting for existing players.
    /// </summary>
    public const string VIBRATE = "VIBRATE";


    /// <summary>
    /// 当前球员
    /// </summary>
    public const string CURRENT_PLAYER = "CURRENT_PLAYER";

    /// <summary>
    /// 当前足球
    /// </summary>
    public const string CURRENT_BALL = "CURRENT_BALL";








    /// <summary>
    /// Paired with SIGN_DAY: this key holds the sign-in time and SIGN_DAY holds the day count.
    /// </summary>
    public const string SIGN_TIME = "SIGN_TIME";

    public const string SIGN_DAY = "SIGN_DAY";



    #region 任务相关
    /// <summary>
    /// 时间
    /// </summary>
    public const string TASK_TIME = "TASK_TIME";

    /// <summary>
    /// 记录 进球数
    /// </summary>
    public const string TASK_GET_GOALS = "TASK_GET_GOALS";

    /// <summary>
    /// 记录 赢得游戏
    /// </summary>
    public const string TASK_WIN_GAME = "TASK_WIN_GAME";

    /// <summary>
    /// 记录 得到钥匙
    /// </summary>
    public const string TASK_GET_KEY = "TASK_GET_KEY";

    /// <summary>
    /// 记录 得到金币
    /// </summary>
    public const string TASK_GET_COINS = "TASK_GET_COINS";


    /// <summary>
    /// 记录 观看广告
    /// </summary>
    public const string TASK_WATCH_AD = "TASK_WATCH_AD";

    #endregion

    #region 成就相关
    /// <summary>
    /// 记录 进球数
    /// </summary>
    public const string ACHIEVEMENT_GET_GOALS = "ACHIEVEMENT_GET_GOALS";

    /// <summary>
    /// 记录 赢得游戏
    /// </summary>
    public const string ACHIEVEMENT_WIN_GAME = "ACHIEVEMENT_WIN_GAME";

    /// <summary>
    /// 记录 得到钥匙
    /// </summary>
    public const string ACHIEVEMENT_GET_KEY = "ACHIEVEMENT_GET_KEY";

    /// <summary>
    /// 记录 得到金币
    /// </summary>
    public const string ACHIEVEMENT_GET_COINS = "ACHIEVEMENT_GET_COINS";


    /// <summary>
    /// 记录 观看广告
    /// </summary>
    public const string ACHIEVEMENT_WATCH_AD = "ACHIEVEMENT_WATCH_AD";

    /// <summary>
    /// 记录 参与的ＩＤ
    /// </summary>
    public const string ACHIEVEMENT_PLAY_BALL = "ACHIEVEMENT_PLAY_BALL";

    /// <summary>
    /// 记录 拥有的皮肤
    /// </summary>
    public const string ACHIEVEMENT_OWN_SKIN = "ACHIEVEMENT_OWN_SKIN";

    /// <summary>
    /// 记录 拥有的足球
    /// </summary>
    public const string ACHIEVEMENT_OWN_BALL = "ACHIEVEMENT_OWN_BALL";



    /// <summary>
    /// 成就 进球数 进度
    /// </summary>
    public const string ACHIEVEMENT_GET_GOALS_GRADE = "ACHIEVEMENT_GET_GOALS_GRADE";
    /// <summary>
    /// 成就 赢得游戏
    /// </summary>
    public const string ACHIEVEMENT_WIN_GAME_GRADE = "ACHIEVEMENT_WIN_GAME_GRADE";

    /// <summary>
    /// 成就 得到钥匙
    /// </summary>
    public const string ACHIEVEMENT_GET_KEY_GRADE = "ACHIEVEMENT_GET_KEY_GRADE";

    /// <summary>
    /// 成就 得到金币
    /// </summary>
    public const string ACHIEVEMENT_GET_COINS_GRADE = "ACHIEVEMENT_GET_COINS_GRADE";


    /// <summary>
    /// 成就 观看广告
    /// </summary>
    public const string ACHIEVEMENT_WATCH_AD_GRADE = "ACHIEVEMENT_WATCH_AD_GRADE";

    /// <summary>
    /// 成就 参与的ＩＤ
    /// </summary>
    public const string ACHIEVEMENT_PLAY_BALL_GRADE = "ACHIEVEMENT_PLAY_BALL_GRADE";

    /// <summary>
    /// 成就 拥有的皮肤
    /// </summary>
    public const string ACHIEVEMENT_OWN_SKIN_GRADE = "ACHIEVEMENT_OWN_SKIN_GRADE";

    /// <summary>
    /// 成就 拥有的足球
    /// </summary>
    public const string ACHIEVEMENT_OWN_BALL_GRADE = "ACHIEVEMENT_OWN_BALL_GRADE";


    #endregion

    /// <summary>
    /// The private constructor stops other code from creating instances, so the static instance is
    /// the only one.
    /// </summary>
    private GameRecord()
    {

    }

    /// <summary>
    /// Created by the static field initializer on first use of the type, so Instance never returns
    /// null.
    /// </summary>
    private static GameRecord instance = new GameRecord();
    public static GameRecord Instance
    {
        // Every key here is a public const, so callers can read them through the type directly;
        // the instance holds no state of its own.
        get { return instance; }
    }
}
