/*
 * Loads the game's configuration once from Resources assets and answers lookups for levels,
 * sign-in rewards, tasks, achievements, random-scene counts and tips, alongside hard-coded skin,
 * ball and box reward tables. The private constructor creates every container first and then runs
 * one reader per asset, each parsing a SimpleJSON array row by row into a dictionary or list.
 * Sign, task and achievement titles and the tips file are picked by LocalizationManager's language
 * at load time, so they keep that language for the life of the singleton. The public getters
 * return null, 0 or an empty string when nothing matches.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class ConfigMsg
{
    /// <summary>
    /// Set by a static initializer, so the constructor and every asset read run once, before the
    /// type is first used.
    /// </summary>
    public static ConfigMsg Instance { get; } = new ConfigMsg();
    /// <summary>
    /// GiftSkins and BoxSkins hold nine ids each; with the nine keys of CoinSkinPrice the three
    /// tables cover player01 to player27, each id in exactly one of them.
    /// </summary>
    public string[] GiftSkins = new string[]
    {
        "player03",
        "player04",
        "player10",
        "player13",
        "player18",
        "player21",
        "player23",
        "player24",
        "player25",
    };
    public string[] BoxSkins = new string[]
    {
        "player05",
        "player06",
        "player07",
        "player11",
        "player12",
        "player15",
        "player22",
        "player26",
        "player27",
    };
    public Dictionary<string, int> CoinSkinPrice = new Dictionary<string, int>
    {
        {"player01", 0},
        {"player02", 0},
        {"player08", 500},
        {"player09", 1500},
        {"player14", 3000},
        {"player16", 5000},
        {"player17", 10000},
        {"player19", 15000},
        {"player20", 20000},
    };
    public Dictionary<string, int> BallPrice = new Dictionary<string, int>
    {
        {"ball01", 0},
        {"ball02", 2000},
        {"ball03", 6000},
        {"ball04", 3000},
        {"ball05", 3000},
        {"ball06", 2000},
        {"ball07", 1500},
        {"ball08", 5000},
        {"ball09", 8000},
        {"ball10", 10000},
    };
    /// <summary>
    /// BoxCoins and BoxProbability are parallel by index and both have nine entries; the weights
    /// sum to 100, so index 0 (1000 coins) has weight 6 of 100 and each 100-coin entry has 14.
    /// </summary>
    public int[] BoxCoins = new int[] { 1000, 100, 100, 125, 125, 150, 150, 200, 200 };
    public int[] BoxProbability = new int[] { 6, 14, 14, 12, 12, 11, 11, 10, 10 };
    public class GameLevelData
    {
        public int Id;
        public int Level;
        public string SceHeBg;
        /// <summary>
        /// Stage, StagePlace and ViewCorrect start empty and are filled by ReadLevelData, so a row
        /// without entries gives an empty list, not null.
        /// </summary>
        public List<string> Stage = new List<string>();
        public List<int> StagePlace = new List<int>();
        public List<int> ViewCorrect = new List<int>();
        public int Reward;
        public int FailAds;
        public int PassAds;
        public int Skip;
        public int Type;
        public int Evaluate;
        public int Gift;
        public string Unlockskin;
        public string Unlockball;
    }

    /// <summary>
    /// Keyed by level Id; only rows with a positive Id are stored.
    /// </summary>
    private Dictionary<int, GameLevelData> leveldata;
    public class SignData
    {
        public int ID;
        public string Title;
        public int Reward;
    }
    private Dictionary<int, SignData> signdata;
    public class TaskData
    {
        public int ID;
        public string Title;
        public string TitleCN;
        public int Reward;
        public int Value;
        public int Jump;
        public int Type;
    }
    private Dictionary<int, TaskData> taskdata;
    public class AchievementData
    {
        public int ID;
        public string Title;
        public string TitleCN;
        public int Reward;
        public int Value;
        public int Jump;
        public int Type;
        public int Grade;
    }
    private List<AchievementData> achievementdata;

    /// <summary>
    /// Maps a scene name from randSceneData to its count; filled before tips, sign, task and
    /// achievement data.
    /// </summary>
    private Dictionary<string, int> randSceneCount;
    private string[] tipsData;
    private ConfigMsg()
    {
        // The containers must exist before the readers below run, because each reader adds
        // straight into them.
        leveldata = new Dictionary<int, GameLevelData>();
        signdata = new Dictionary<int, SignData>();
        taskdata = new Dictionary<int, TaskData>();
        randSceneCount = new Dictionary<string, int>();
        achievementdata = new List<AchievementData>();

        ReadLevelData();

        ReadRandSceneData();
        
        ReadTipsData();

        ReadSignData();

        ReadTaskData();

        ReadAchievementData();
    }

    private void ReadLevelData()
    {
        // The asset's text is a JSON array of level rows, read by index.
        var data = JSON.Parse(Resources.Load("levelData").ToString());
        for (int i = 0; i < data.Count; i++)
        {
            var lvdata = new GameLevelData
            {
                Id = data[i]["Id"],
                Level = data[i]["Level"],
                SceHeBg = data[i]["SceHeBg"],
                Type = data[i]["Type"],
            };
            
            // Stage and StagePlace hold a JSON array written as a string inside the row, so it is
            // parsed a second time; unlike ViewCorrect these two have no null guard, so every
            // level row is expected to carry them.
            var stringData = JSON.Parse(data[i]["Stage"]);
            for (int j = 0; j < stringData.Count; j++)
            {
                lvdata.Stage.Add(stringData[j]);
            }            
            
            var intData = JSON.Parse(data[i]["StagePlace"]);
            for (int j = 0; j < intData.Count; j++)
            {
                lvdata.StagePlace.Add(intData[j]);
            }
            
            var viewCorrectData = JSON.Parse(data[i]["ViewCorrect"]);
            // ViewCorrect is optional: when its parse yields null, the level keeps an empty list.
            if (viewCorrectData != null)
            {
                for (int j = 0; j < viewCorrectData.Count; j++)
                {
                    lvdata.ViewCorrect.Add(viewCorrectData[j]);
                }
            }

            lvdata.Reward = data[i]["Reward"];
            lvdata.FailAds = data[i]["FailAds"];
            lvdata.PassAds = data[i]["PassAds"];
            lvdata.Skip = data[i]["Skip"];
            lvdata.Evaluate = data[i]["Evaluate"];
            lvdata.Gift = data[i]["Gift"];
            lvdata.Unlockskin = data[i]["Unlockskin"];
            lvdata.Unlockball = data[i]["Unlockball"];

            // Rows with Id 0 or below and repeated Ids are dropped, so for two rows with Id 3 the
            // earlier one wins.
            if (lvdata.Id > 0 && !leveldata.ContainsKey(lvdata.Id))
            {
                leveldata.Add(lvdata.Id, lvdata);
            }
        }
    }

    private void ReadSignData()
    {
        var data = JSON.Parse(Resources.Load("signin").ToString());
        for (int i = 0; i < data.Count; i++)
        {
            SignData dt = new SignData();
            dt.ID = data[i]["ID"];
            // Title follows the current language, using the Title_EN column for English and the
            // Title column otherwise.
            if (LocalizationManager.Instance.language == "English")
            {
                dt.Title = data[i]["Title_EN"];
            }
            else
            {
                dt.Title = data[i]["Title"];
            }
            dt.Reward = data[i]["Reward"];

            if (!signdata.ContainsKey(dt.ID))
            {
                signdata.Add(dt.ID, dt);
            }
        }
    }

    private void ReadTaskData()
    {
        var data = JSON.Parse(Resources.Load("task").ToString());
        for (int i = 0; i < data.Count; i++)
        {
            TaskData td = new TaskData();
            td.ID = data[i]["ID"];
            if (LocalizationManager.Instance.language == "English")
            {
                td.Title = data[i]["Title_EN"];
            }
            else
            {
                td.Title = data[i]["Title"];
            }
            td.TitleCN = data[i]["Title"];
            td.Reward = data[i]["Reward"];
            td.Value = data[i]["Value"];
            td.Jump = data[i]["Jump"];
            td.Type = data[i]["Type"];

            // Tasks are keyed by Type, not ID, so only the first row of each Type is kept and
            // looked up.
            if (!taskdata.ContainsKey(td.Type))
            {
                taskdata.Add(td.Type, td);
            }
        }
    }

    private void ReadAchievementData()
    {
        var data = JSON.Parse(Resources.Load("achievement").ToString());
        for (int i = 0; i < data.Count; i++)
        {
            AchievementData ad = new AchievementData();
            ad.ID = data[i]["ID"];
            if (LocalizationManager.Instance.language == "English")
            {
                ad.Title = data[i]["Title_EN"];
            }
            else
            {
                ad.Title = data[i]["Title"];
            }
            ad.TitleCN = data[i]["Title"];
            ad.Reward = data[i]["Reward"];
            ad.Value = data[i]["Value"];
            ad.Jump = data[i]["Jump"];
            ad.Type = data[i]["Type"];
            ad.Grade = data[i]["Grade"];
            // Every row is kept, even repeats; lookups filter by Type and Grade.
            achievementdata.Add(ad);
        }
    }
    
    private void ReadRandSceneData()
    {
        var data = JSON.Parse(Resources.Load("randSceneData").ToString());
        for (int i = 0; i < data.Count; i++)
        {
            // Dictionary.Add throws on a repeated Scene name, so scene names in this asset must be
            // unique.
            randSceneCount.Add(data[i]["Scene"], data[i]["Count"]);
        }
    }
    
    private void ReadTipsData()
    {
        var path = "tipsData";
        if (LocalizationManager.Instance.language == "English")
        {
            path += "_en";
        }
        var txt = Resources.Load(path);
        // Tips are split on commas, so a single tip cannot contain a comma.
        tipsData = txt.ToString().Split(',');
    }

    public GameLevelData GetLevelDataById(int id)
    {
        if (leveldata != null && leveldata.ContainsKey(id))
        {
            return leveldata[id];
        }

        return null;
    }

    /// <summary>
    /// Returns how many levels were stored, which equals the highest Id only when Ids run 1..N
    /// without gaps; Ids 1, 2, 3 give 3.
    /// </summary>
    public int GetMaxLevelId()
    {
        if (leveldata != null)
        {
            return leveldata.Count;
        }

        return 0;
    }

    public SignData GetSignDataById(int id)
    {
        if (signdata != null && signdata.ContainsKey(id))
        {
            return signdata[id];
        }

        return null;
    }

    public TaskData GetTaskDataByType(int type)
    {
        if (taskdata != null && taskdata.ContainsKey(type))
        {
            return taskdata[type];
        }

        return null;
    }

    public AchievementData GetAchievementData(int type, int grade)
    {
        if (achievementdata != null)
        {
            // Grades above 4 fall back to grade 4, so asking for grade 7 returns the grade 4 row
            // of that Type.
            if (grade > 4)
            {
                grade = 4;
            }
            // Returns the first matching row in file order, or null when none matches.
            return achievementdata.Find(a => a.Type == type && a.Grade == grade);
        }

        return null;
    }

    public int GetRandSceneCount(string scene)
    {
        if (randSceneCount.ContainsKey(scene))
        {
            return randSceneCount[scene];
        }

        // Scenes missing from randSceneData count as 0.
        return 0;
    }
    
    public string GetTipsText()
    {
        if (tipsData == null || tipsData.Length == 0)
        {
            return "";
        }

        // The int overload of Random.Range excludes its upper bound, so the index stays between 0
        // and Length - 1.
        int ran = Random.Range(0, tipsData.Length);
        return tipsData[ran];
    }
}
