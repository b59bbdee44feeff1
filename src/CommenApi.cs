/*
 * Shared helpers used by the windows. They load windows through a per-path prefab cache, search a
 * hierarchy, delay calls, set layers, fades and screen scale, animate flying coins and update the
 * stored coin balance, which also feeds task and achievement counters. The analytics wrappers
 * forward events to TalkingData and Tracking. The eagerly created Instance holds the only instance
 * state, the prefab cache used by LoadWin; everything else is static.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class CommenApi
{
    /// <summary>
    /// Created when the class is first used; Instance always returns this one object.
    /// </summary>
    private static CommenApi _instance = new CommenApi();
    public static CommenApi Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Callback type LoadWin uses to hand back the component it added.
    /// </summary>
    public delegate void TDelegate<T>(T go);

    //系统默认宽高比
    private static float standardAspectRatio = 750 / 1334f;

    /// <summary>
    /// Prefabs by Resources path, kept for the life of the singleton, so each path is loaded once.
    /// </summary>
    private Dictionary<string, GameObject> winDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Instantiates the cached prefab under parent and adds T, so the prefab need not carry the
    /// script. It pops the window in from 0.8 to full scale over 0.2 s and then calls the callback
    /// with the new component in the same call, before that component's Start.
    /// </summary>
    public void LoadWin<T>(string path, Transform parent, TDelegate<T> callback = null) where T : Component
    {
        GameObject winPrefab = null;
        if (winDic.ContainsKey(path))
        {
            winPrefab = winDic[path];
        }
        else
        {
            winPrefab = Resources.Load<GameObject>(path);
            winDic[path] = winPrefab;
        }
        GameObject go = GameObject.Instantiate(winPrefab, parent);
        T com = go.AddComponent<T>();
        go.transform.localScale = Vector3.one * 0.8f;
        go.transform.DOScale(1, 0.2f);
        if (callback != null)
        {
            callback(com);
        }
    }

    public static void Review()
    {
        TpSDK.GetInstance().OpenPingjia();
    }


    /// <summary>
    /// Searches tran itself and all descendants, inactive ones included, and returns the first with
    /// a matching tag; null when tran is null or nothing matches.
    /// </summary>
    public static Transform FindChildWithTag(string tag, Transform tran)
    {
        if (tran == null)
        {
            return null;
        }
        Transform[] childs = tran.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in childs)
        {
            if (t.tag == tag)
            {
                return t.transform;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as FindChildWithTag, matched by GameObject name.
    /// </summary>
    public static Transform FindChildWithName(string name, Transform tran)
    {
        if (tran == null)
        {
            return null;
        }
        Transform[] childs = tran.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in childs)
        {
            if (t.name == name)
            {
                return t.transform;
            }
        }

        return null;
    }



    /// <summary>
    /// Creates an empty GameObject under parent; assigning Transform.parent keeps its world
    /// position.
    /// </summary>
    public static Transform AddChildObj(string name, Transform parent)
    {
        if (parent == null)
        {
            return null;
        }
        GameObject childObj = new GameObject(name);

        Transform childTran = childObj.transform;
        childTran.parent = parent;
        return childTran;
    }

    /// <summary>
    /// Does nothing until started with StartCoroutine; WaitForSeconds uses scaled time, so a
    /// timeScale of 0 holds the action back.
    /// </summary>
    public static IEnumerator DelayToInvoke(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }

    /// <summary>
    /// Euler angles that point the forward axis from originalPoint toward targetPoint.
    /// </summary>
    public static Vector3 GetLookAtEuler(Vector3 originalPoint, Vector3 targetPoint)
    {
        return Quaternion.LookRotation(targetPoint - originalPoint).eulerAngles;
    }



    public static void Vibrate()
    {

        // Vibration is on by default; only a stored VIBRATE of 0 turns it off.
        if (PlayerPrefs.GetInt("VIBRATE", 1) == 0)
        {
            return;
        }
        Handheld.Vibrate();
    }

    /// <summary>
    /// Screens narrower than 750:1334 get scale 1. Wider screens get (height * 750 / width) / 1334;
    /// e.g. 1536x2048 gives 2048 * 750 / 1536 = 1000, and 1000 / 1334 ≈ 0.75.
    /// </summary>
    public static Vector3 GetTransformScale()
    {
        //窗口宽高比小于系统宽高比
        if ((float)Screen.width / Screen.height < standardAspectRatio)
        {
            return Vector3.one;
        }
        else
        {
            float scale = Screen.height * (750 / (float)Screen.width) / 1334;
            return Vector3.one * scale;
        }

    }



    /// <summary>
    /// Applies the layer to tran and every descendant, inactive ones included.
    /// </summary>
    public static void SetLayer(Transform tran, int layer)
    {
        Transform[] childs = tran.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in childs)
        {
            t.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Fades every active Graphic under go, go included. The callback is attached only to the first
    /// Graphic's tween; the tweens share duration and delay, so it fires when the fade ends. With
    /// no Graphic it never runs.
    /// </summary>
    public static void DoFade(GameObject go, float endValue, float duration, float delay, Action callback = null)
    {
        bool needCallback = true;
        Component[] childs = go.GetComponentsInChildren<Component>();
        foreach (Component com in childs)
        {
            if (com is Graphic)
            {
                var tween = (com as Graphic).DOFade(endValue, duration).SetDelay(delay).SetEase(Ease.Linear);
                if (needCallback && callback != null)
                {
                    needCallback = false;
                    tween.OnComplete(() => { if (callback != null) { callback(); } });
                }
            }
        }
    }

    /// <summary>
    /// Null or empty text shows nothing. The tip opens 200 units above the parent's centre and is
    /// destroyed after 1 s.
    /// </summary>
    public static void ShowTips(string text)
    {
        if (String.IsNullOrEmpty(text))
        {
            return;
        }
        Instance.LoadWin<TipsWin>("prefab/win/TipsWin", GameUI2d.Instance.transform, (TipsWin com) =>
        {
            com.initText(text);
            com.transform.localPosition = new Vector3(0, 200f, 0);
            MonoBehaviour.Destroy(com.gameObject, 1);
        });
    }

    /// <summary>
    /// Same as ShowTips(string), but placed at the given local position.
    /// </summary>
    public static void ShowTips(string text, Vector3 pos)
    {
        if (String.IsNullOrEmpty(text))
        {
            return;
        }
        Instance.LoadWin<TipsWin>("prefab/win/TipsWin", GameUI2d.Instance.transform, (TipsWin com) =>
        {
            com.initText(text);
            com.transform.localPosition = pos;
            MonoBehaviour.Destroy(com.gameObject, 1);
        });
    }

    public static void TpLog(object message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Clones coin_e five times at coin_s. Each clone flies to coin_e in 0.3 s, starting 0.06 s
    /// after the one before. Each arrival removes the clone, adds addCoins / 5 (integer division)
    /// to the shown count, plays a sound and spawns a 1 s effect. For example, 50 coins shows +10
    /// five times.
    /// </summary>
    public static void GetCoinsEffect(Transform coin_s, Transform coin_e, int addCoins, Text coinsText)
    {
        float time = 0.3f;
        int count = 5;
        // Read once and shared by all five arrival callbacks, so the shown count climbs in steps
        // from this starting value.
        int coins = PlayerPrefs.GetInt("COINS");

        GameObject huodejingbi = Resources.Load<GameObject>("prefab/effect/huodejingbi");
        for (int i = 0; i < count; i++)
        {
            GameObject obj = GameObject.Instantiate<GameObject>(coin_e.gameObject, coin_e.parent);
            obj.transform.position = coin_s.position;
            DG.Tweening.Tweener tween = obj.transform.DOMove(coin_e.position, time, false).SetEase(Ease.Linear).SetDelay(i * time / count);
            tween.OnComplete(delegate ()
            {
                GameObject.Destroy(obj);
                coins += addCoins / count;
                coinsText.text = coins.ToString();
                GameUI2d.Instance.PlayOneShot("music/hit_coin");
                if (huodejingbi)
                {
                    GameObject go_huodejingbi = GameObject.Instantiate(huodejingbi, coin_e.parent);
                    go_huodejingbi.transform.localPosition = new Vector3(coin_e.localPosition.x, coin_e.localPosition.y, -200);
                    go_huodejingbi.transform.localEulerAngles = Vector3.zero;
                    go_huodejingbi.transform.localScale = new Vector3(1, 1, 1);
                    SetLayer(go_huodejingbi.transform, coin_e.gameObject.layer);
                    GameObject.Destroy(go_huodejingbi, 1);
                }
            });
            // While flying, each clone grows to double size over 0.27 s, then snaps back to normal
            // over 0.03 s with the same stagger.
            Sequence s = DOTween.Sequence();
            s.Append(obj.transform.DOScale(new Vector3(2, 2, 2), time * 0.9f).SetDelay(i * time / count));
            s.Append(obj.transform.DOScale(new Vector3(1, 1, 1), time * 0.1f));
        }
    }

    /// <summary>
    /// Adds val to the stored balance; a negative val spends coins. Only positive amounts count
    /// toward task and achievement slot 4.
    /// </summary>
    public static void UpdateCoins(int val)
    {
        int coins = PlayerPrefs.GetInt("COINS", 0);
        PlayerPrefs.SetInt("COINS", coins + val);
        if (val > 0)
        {
            SignWin.SetTaskValue(4, SignWin.GetTaskValue(4) + val);
            SignWin.SetAchievementValue(4, SignWin.GetAchievementValue(4) + val);
        }
    }

    /// <summary>
    /// Creates an anonymous TalkingData account keyed by the device id and registers the Tracking
    /// device id.
    /// </summary>
    public static void LogEventInit()
    {
        TDGAAccount tDGAAccount = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        Tracking.Instance.register(Tracking.Instance.getDeviceId());
        tDGAAccount.SetAccountType(AccountType.ANONYMOUS);
    }

    /// <summary>
    /// Sends val and from to TalkingData as a reward and fires Tracking event_1.
    /// </summary>
    public static void LogEventVirtualCurrency(string from, int val, string name)
    {
        TDGAVirtualCurrency.OnReward(val, from);
        Tracking.Instance.setEvent("event_1");
    }

    /// <summary>
    /// Fires Tracking event_2 and records to as used val times in TalkingData.
    /// </summary>
    public static void LogEventSpendVirtualCurrency(string to, int val, string name)
    {
        Tracking.Instance.setEvent("event_2");
        TDGAItem.OnUse(to, val);
    }

    public static void LogEventWatchAD()
    {
        TalkingDataGA.OnEvent("主动看广告", null);
    }

    public static void LogEventSign7Day()
    {
        TalkingDataGA.OnEvent("7天签到完成", null);
        Tracking.Instance.setEvent("event_3");
    }

    /// <summary>
    /// Negative levels are ignored; the level is sent as a string under the LevelPass key.
    /// </summary>
    public static void LogEventLevelPass(int level)
    {
        if (level < 0)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["LevelPass"] = level.ToString();
        TalkingDataGA.OnEvent("大关通关", dic);
        Tracking.Instance.setEvent("event_4");
    }

    /// <summary>
    /// Sends one key/value pair, keyed "Feedback" unless Params_Type is given, to TalkingData and
    /// fires Type as a Tracking event.
    /// </summary>
    public static void LogEventProcess(string Type, string Params_Feedback, string Params_Type= "Feedback")
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic[Params_Type] = Params_Feedback;
        Tracking.Instance.setEvent(Type);
        TalkingDataGA.OnEvent(Type, dic);
    }

    /// <summary>
    /// Always sends to TalkingData. For the two listed types, a feedback of "0" fires one Tracking
    /// event and any other value fires its pair; other types reach TalkingData only.
    /// </summary>
    public static void LogEventProcessFeedback(string Type, string Params_Feedback, string Params_Type = "Feedback")
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic[Params_Type] = Params_Feedback;
        TalkingDataGA.OnEvent(Type, dic);
        if (Type == "关卡与任务结果")
        {
            if (Params_Feedback == "0")
            {
                Tracking.Instance.setEvent("event_5");
            }
            else
            {
                Tracking.Instance.setEvent("event_6");
            }
        }
        if (Type == "主动广告结果")
        {
            if (Params_Feedback == "0")
            {
                Tracking.Instance.setEvent("event_7");
            }
            else
            {
                Tracking.Instance.setEvent("event_8");
            }
        }
    }

    /// <summary>
    /// Same pattern as LogEventProcessFeedback, keyed "Feedback", for the two ad-load types that
    /// map to event_9 through event_12.
    /// </summary>
    public static void LogEventADLoadRate(string Type, string Feedback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["Feedback"] = Feedback;
        TalkingDataGA.OnEvent(Type, dic);
        if (Type == "拉取自动广告")
        {
            if (Feedback == "0")
            {
                Tracking.Instance.setEvent("event_9");
            }
            else
            {
                Tracking.Instance.setEvent("event_10");
            }
        }
        if (Type == "拉取主动广告")
        {
            if (Feedback == "0")
            {
                Tracking.Instance.setEvent("event_11");
            }
            else
            {
                Tracking.Instance.setEvent("event_12");
            }
        }
    }
}
