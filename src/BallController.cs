/*
 * Drives a thrown ball's physics and decides the round's outcome from what it touches. Awake turns
 * gravity off and disables the collider. While the game is in the start state, FixedUpdate turns
 * each step's movement into extra velocity and a fixed spin. Trigger contacts collect coins and
 * keys. A collision outside the wait state turns gravity on and ends play, and the private result
 * code settles success or a failure that is confirmed after a two-second delay. ReSetBall respawns
 * a fresh ball from the saved choice, and levels of type 100 follow a separate multi-ball path.
 */
using UnityEngine;


public class BallController:MonoBehaviour {
    private Rigidbody rb;
    private Vector3 lastPos;
    private Transform ballParent;
    private Vector3 ballPos;
    private Vector3 ballScale;
    private GameObject coinEffect;

    // 0:未产生碰撞
    // 1:碰撞成功
    // 2:碰撞失败-二段碰撞
    // 3:游戏结束
    private int result=0;
    void Awake() {
        rb = GetComponent<Rigidbody>();
        if(rb!=null){
            rb.useGravity = false;
            rb.drag=1;
            rb.angularDrag=1;
            rb.maxAngularVelocity=100;
        }
        GetComponent<Collider>().enabled=false;
    }

    // Use this for initialization
    void Start () {
        GameObject prefab=Resources.Load<GameObject>("prefab/effect/Tail1");
        if(prefab){
            GameObject go=Instantiate(prefab, transform);
            go.transform.localPosition=Vector3.zero;
            go.transform.localEulerAngles=Vector3.zero;
            go.layer=gameObject.layer;
        }

        // Records the spawn pose; ReSetBall places the replacement ball at this same ballPos.
        ballPos=transform.localPosition;
        ballParent=transform.parent;
        ballScale=transform.localScale;
    }

    void Update () {
    }

    void FixedUpdate(){
        if(rb!=null && game.Instance!=null && game.Instance.State==game.gameState.start){
            // A zero lastPos means no earlier sample exists yet, so the first step only records
            // the position.
            if(lastPos!=Vector3.zero){
                // VelocityChange adds this vector straight to the velocity: moving (0,0,0.1) in
                // one step adds (0,0,0.2).
                Vector3 vel=2*(transform.position-lastPos);
                rb.AddForce(vel, ForceMode.VelocityChange);
                // Spin magnitude is about 70.7 (50·√2), which is under the maxAngularVelocity of
                // 100 set in Awake, so it is not clamped.
                rb.angularVelocity=new Vector3(1,1,0)*50;
                
            }
            lastPos=transform.position;
        }
    }

    /// <summary>
    /// After 1.5 s, spawns the CURRENT_BALL prefab under the player's "wq" child, registers and
    /// initializes it, then detaches and destroys this ball. daiji runs immediately, before the
    /// delay. If the prefab fails to load, this ball stays.
    /// </summary>
    public void ReSetBall(){
        StartCoroutine(CommenApi.DelayToInvoke(()=>{
            string currentBall = PlayerPrefs.GetString("CURRENT_BALL", "ball01");
            GameObject ballprefab=Resources.Load<GameObject>("prefab/ball/"+currentBall);
            if(ballprefab!=null){
                Transform child=CommenApi.FindChildWithName("wq", game.Instance.player.transform);
                GameObject obj=Instantiate(ballprefab,child);
                obj.transform.localPosition=ballPos;
                obj.transform.localEulerAngles=Vector3.zero;
                // Uses a fixed scale of 2, not the ballScale captured in Start.
                obj.transform.localScale=new Vector3(2,2,2);
                obj.name=currentBall;
                game.Instance.ball=obj.AddComponent<BallController>();
                game.Instance.initBall();

                transform.parent=null;
                Destroy(gameObject);
            }
        }, 1.5f));
        game.Instance.player.daiji();
    }

    public void useGravity(bool val){
        if(rb!=null){
            rb.useGravity=val;
        }
    }

    public float velocity(){
        if(rb!=null){
            return rb.velocity.magnitude;
        }
        return 0;
    }

    /// <summary>
    /// Only coins and keys are consumed here; other obstacle types just play their sound.
    /// </summary>
    void OnTriggerEnter(Collider collider){
        ObstacleControler oc=collider.transform.GetComponent<ObstacleControler>();
        if(oc!=null){
            playHitSound(oc.Type);
            if(oc.Type==ObstacleControler.ItemType.Coin || oc.Type==ObstacleControler.ItemType.Key){
                if(oc.Type==ObstacleControler.ItemType.Coin){
                    // Type-100 levels add coins to the UI's temporary counter instead of the saved
                    // coin total.
                    if(game.Instance.leveldata.Type==100){
                        GameUI2d.Instance.coinsTempCount+=5;
                        GameUI2d.Instance.UpdateCoins(true);
                    }else{
                        CommenApi.UpdateCoins(5);
                        CommenApi.LogEventVirtualCurrency("关卡金币", 5, "金币");
                    }

                }else if(oc.Type==ObstacleControler.ItemType.Key){
                    int keyCount=PlayerPrefs.GetInt("KEYCOUNT", 0)+1;
                    // Keys stop counting at 3: a fourth pickup saves nothing and updates no task,
                    // yet it still shows the effect and removes the key.
                    if(keyCount<=3){
                        PlayerPrefs.SetInt("KEYCOUNT", keyCount);
                        SignWin.SetTaskValue(3, SignWin.GetTaskValue(3)+1);
                        SignWin.SetAchievementValue(3, SignWin.GetAchievementValue(3)+1);
                        CommenApi.LogEventVirtualCurrency("关卡钥匙", 1, "钥匙");
                    }
                }
                // The effect prefab is loaded on first use and then cached.
                if(coinEffect==null){
                    coinEffect=Resources.Load<GameObject>("prefab/effect/cionhit_effect");
                }
                GameObject go=Instantiate(coinEffect, transform.parent);
                go.transform.position=collider.transform.position;
                go.transform.eulerAngles=Vector3.zero;
                go.layer=gameObject.layer;
                Destroy(go, 1);
                Destroy(oc.gameObject);
            }
        }
    }

    void OnCollisionEnter(Collision collision){
        // Collisions in the wait state and collisions with the player are ignored.
        if(game.Instance!=null && game.Instance.State==game.gameState.wait){
            return;
        }
        PlayerController pc=collision.collider.transform.GetComponent<PlayerController>();
        if(pc!=null){
            return;
        }

        ObstacleControler oc=collision.collider.transform.GetComponent<ObstacleControler>();
        if(oc!=null){
            playHitSound(oc.Type);
        }

        // Setting State to over just below means only the first collision while play is live
        // reaches this branch. On the third ball it ends the level with success; otherwise it
        // respawns.
        if(game.Instance.leveldata.Type==100 && game.Instance.State!=game.gameState.over){
            if(game.Instance.playBallCount==3){
                game.Instance.gameSuccess();
            }else{
                ReSetBall();
            }
        }

        useGravity(true);
        game.Instance.State=game.gameState.over;
        // Results 1 and 3 are final. A target hit while result is 2 still counts as success,
        // because the delayed check only fails the game when result is not 1.
        if(result!=1 && result!=3 && collision.collider.tag=="target"){
            result=1;
            Transform effectTran=collision.collider.transform.Find("effect");
            if(effectTran!=null){
                effectTran.gameObject.SetActive(true);
            }
            GameObject prefab=Resources.Load<GameObject>("prefab/effect/zhalie1");
            if(prefab){
                GameObject go=Instantiate(prefab, collision.collider.transform);
                go.transform.position=transform.position;
                go.transform.eulerAngles=Vector3.zero;
                go.layer=gameObject.layer;
            }
            if(game.Instance.leveldata.Type!=100){
                game.Instance.gameSuccess();
                CommenApi.ShowTips(ConfigMsg.Instance.GetTipsText());
            }
        }else if(result==0){
            result=2;
            if(game.Instance.leveldata.Type!=100){
                StartCoroutine(CommenApi.DelayToInvoke(()=>{
                    if(result!=1){
                        result=3;
                        game.Instance.gameFail();
                    }
                }, 2));
            }

        }
    }

    void OnCollisionExit(Collision collision) {

    }

    void OnCollisionStay(Collision collision) {

    }

    private void playHitSound(ObstacleControler.ItemType type){
        // Stays silent after success, for None, and for the last ball of a type-100 level once
        // play is over.
        if(result==1 || type==ObstacleControler.ItemType.None || 
            (game.Instance.leveldata.Type==100 && game.Instance.playBallCount==3 && game.Instance.State==game.gameState.over)){
            return;
        }
        string music="music/";
        // Coin and key sounds go through PlayOneShot and return early; other sounds go through
        // playSound.
        if(type==ObstacleControler.ItemType.Coin || type == ObstacleControler.ItemType.Key){
            music+="hit_coin";
            GameUI2d.Instance.PlayOneShot(music);
            return;
        }else if(type==ObstacleControler.ItemType.Floor){// 地面
            music+="hit_floor";
        }else if(type==ObstacleControler.ItemType.Human){// 人物
            music+="hit_human";
        }else if(type==ObstacleControler.ItemType.Iron){// 铁器
            music+="hit_iron";
        }else if(type==ObstacleControler.ItemType.Net){// 网
            music+="hit_net";
        }else if(type==ObstacleControler.ItemType.Snow){// 雪
            music+="hit_snow";
        }else if(type==ObstacleControler.ItemType.Water){// 水
            music+="hit_water";
        }else if(type==ObstacleControler.ItemType.Wood){// 木
            music+="hit_wood";
        }
        GameUI2d.Instance.playSound(music);
    }
}
