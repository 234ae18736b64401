/*
 * Drives one allied unit in a 2D battle. Start caches components, the manager and the unit's
 * offset from the leader; each frame Update then refreshes the HP bar, regenerates life, and
 * either follows player input or steers on its own by the manager's command number: toward the
 * nearest foe, to a formation spot, or away from a foe for staff units. PlayerDir turns any
 * velocity into a facing and walk animation. Melee damage is dealt from OnCollisionStay2D once a
 * facing linecast confirms contact, while staff units spawn FireBall objects. Incoming damage
 * arrives through hit, which may knock the unit back and on death disables physics, updates the
 * team count and schedules removal through Destory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player2 : MonoBehaviour
{
    private GameObject MainManagerObj; //MainManagerオブジェクト取得用

    public bool isControl;//コントローラーで動かすかどうか
    private bool move; //移動フラグ
    private Rigidbody2D rb;//剛体
    private Animator animator;
    public string animatorName;//アニメーション切り替え用

    /// <summary>
    /// Overwritten with life in Start, so the starting life also becomes the cap for the HP bar and
    /// for regeneration.
    /// </summary>
    public float maxLife = 30f;
    public float life = 30f;//体力
    public int atk = 3;//攻撃力
    public int def = 1;//守備力
    public float speed = 2f;//移動速度
    public float delay = 0.5f;//実行間隔
    public int charType = 1;//キャラタイプ(1:剣、2:杖)
    public int exPoint = 1;//付与経験値

    GameObject targetObject;//ターゲットオブジェクト
    public int moveDir;//移動方向
    /// <summary>
    /// Set to 0.2 by hit and counted down in Update; while it is above 0, an uncontrolled unit
    /// skips all steering for that frame.
    /// </summary>
    float knockBackTime;//ノックバック中時間
    public LayerMask layerMask;//レイヤーマスク
    public float atkRange = 3f;//魔法攻撃可能範囲
    public int recoveryPoint = 1;//自動回復値
    /// <summary>
    /// Counts down from 2 seconds; each time it reaches 0, recoveryPoint is added to life and the
    /// count restarts.
    /// </summary>
    float recoveryCount = 2f;//自動回復カウンタ
    public float homing = 1f;//追尾度.
    public int level = 1;//キャラクターレベル.
    public bool autoMode;//自動操縦モード中かどうか
    /// <summary>
    /// Upper bound of the random roll in hit; knock-back happens only when the truncated roll is 0,
    /// so a value of 2 knocks back on roughly half of the hits.
    /// </summary>
    public int knockBack = 2;//ノックバックする確率(n:ノックバックしない確率)
    /// <summary>
    /// True only while the foe's hit method runs inside OnCollisionStay2D, so a call that arrives
    /// during it returns early.
    /// </summary>
    bool hitNow = false;//現在敵と攻撃中かどうか

    private GameObject leaderPlayer;//リーダー保持用
    /// <summary>
    /// Holds the leader position minus this unit's position at Start. Subtracting it from the
    /// leader's current position gives a spot that keeps the starting offset: leader (0,0) and unit
    /// (-1,-1) give (1,1), so with the leader at (2,0) the spot is (1,-1).
    /// </summary>
    private Vector3 formationPos;//現在表示タブのフォーメーションポジション
    public GameObject fireBallPrefab; //炎オブジェクト
    public GameObject hpGage;
    float knockBackRange = 0.3f;//攻撃を受けた時のノックバック距離
    public bool isTarget;//敵のターゲットになってるかどうか
    bool nigeFlag;//魔法使い逃げモード

    public bool isDead;//死亡中モードフラグ立ち
    /// <summary>
    /// Shared attack timer: it grows every playing frame, and attacks need it to exceed delay. Each
    /// melee hit or shot resets it to 0.
    /// </summary>
    float delayCount;//攻撃時のディレイカウント
    float hitRange = 0.1f;//斜めの当たり範囲設定
    public int getExPoint;//問求められる経験値

    CommonEffect commonEffect;//共通演出系クラス
    /// <summary>
    /// Grows every frame except after game clear; hit shows the damage effect only once this passes
    /// 0.4 s and then resets it, which limits the effect to about one per 0.4 s.
    /// </summary>
    float deltaTime = 0;

    GameObject BattleSEManager;
    MainManager MainManager;
    void Start()
    {
        this.animator = this.GetComponent<Animator>();
        this.rb = this.GetComponent<Rigidbody2D>();
        // Start needs objects tagged MainManager and LeaderPostion to exist in the scene, because
        // both results are used at once without a null check.
        this.MainManagerObj = GameObject.FindGameObjectWithTag("MainManager");
        this.MainManager = MainManagerObj.GetComponent<MainManager>();
        this.leaderPlayer = GameObject.FindGameObjectWithTag("LeaderPostion");
        this.BattleSEManager = GameObject.Find("BattleSEManager");
        // Taken once here, so later moves of the leader shift the formation spot rather than the
        // stored offset.
        this.formationPos = this.leaderPlayer.transform.position - this.gameObject.transform.position;
        this.maxLife = this.life;
        this.commonEffect = new CommonEffect();
    }
    
    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    void Update()
    {
        // After game clear the unit stops and does nothing else, not even HP bar updates.
        if (this.MainManager.isGameClear)
        {
            rb.velocity = Vector2.zero;//速度を0にする
            return;
        }
        deltaTime += Time.deltaTime;

        if (null != hpGage)
        {
            // For example, life 12 of maxLife 30 gives an x scale of 0.4; life driven below 0 by a
            // lethal hit is clamped to 0.
            float calc = life / maxLife;
            if(calc <= 0)
            {
                calc = 0;
            }
            hpGage.transform.localScale = new Vector3(calc, 1f, 1f);
        }
        

        if (this.MainManager.isPlay)
        {
            // Set again every frame while playing, and cleared once the unit dies: a dead unit
            // waiting for Destory neither acts, regenerates nor draws foes.
            isTarget = !isDead;
            if (isDead)
            {
                return;
            }
            // Attack cooldown, knock-back and regeneration timers advance only while playing and
            // alive.
            delayCount += Time.deltaTime;
            this.knockBackTime -= Time.deltaTime;
            this.recoveryCount -= Time.deltaTime;
            // Example with recoveryPoint 1: life 29.5 becomes 30.5, which is then clamped back to
            // maxLife 30.
            if (this.recoveryCount <= 0)
            {
                recoveryCount = 2f;
                if(life < maxLife)
                {
                    life = life +  recoveryPoint;
                    if(maxLife < life)
                    {
                        life = maxLife;
                    }
                }
            }

            // A controlled unit keeps moving during knock-back; only uncontrolled units freeze for
            // the 0.2 s.
            if (!isControl && knockBackTime > 0)
            {
                return;
            }

            // The manual branch runs only for the controlled unit outside auto mode; every other
            // case falls through to automatic steering.
            if (this.isControl && !autoMode)
            {
                // キーが押された方向へ移動する
                float x = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal") * speed;
                float y = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Vertical") * speed;

                // Raw axes are not normalized, so diagonal input gives full speed on both axes at
                // once.
                if (x != 0 || y != 0)
                {
                    this.rb.velocity = new Vector2(x, y);
                    this.PlayerDir(x, y);

                }
                else
                {
                    // With no input, the controlled unit still charges the nearest targetable foe,
                    // but only within 1.4 units; otherwise it stands still.
                    targetObject = serchTag(gameObject);

                    
                    if (null != targetObject && Vector3.Distance(transform.position, targetObject.transform.position) < 1.4f)
                    {
                        float newSpeedX = 0f;
                        float newSpeedY = 0f;

                        if (null == targetObject)
                        {
                            this.rb.velocity = Vector2.zero;
                            return;
                        }

                        Vector3 targetPostion = targetObject.transform.position;
                        float hypotenuseX = targetPostion.x - transform.position.x;
                        float hypotenuseY = targetPostion.y - transform.position.y;
                        //ラジアンを算出
                        float rad = Mathf.Atan2(hypotenuseY, hypotenuseX);
                        //度数を出す
                        float degree = rad * Mathf.Rad2Deg;
                        // Converting to degrees and back gives the unit direction times speed. A
                        // target at offset (3,4) gives cos 0.6 and sin 0.8, so speed 2 yields
                        // velocity (1.2, 1.6).
                        newSpeedX = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
                        newSpeedY = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;

                        this.rb.velocity = new Vector2(newSpeedX, newSpeedY);
                        this.PlayerDir(newSpeedX, newSpeedY);
                    } else
                    {
                        this.rb.velocity = Vector2.zero;
                    }


                }
            }
            else
            {
                // Automatic steering stops the unit outright whenever no targetable foe exists,
                // before any command is looked at.
                targetObject = serchTag(gameObject);

                if (null == targetObject)
                {
                    this.rb.velocity = Vector2.zero;//速度を0にする
                    return;
                }



                if (this.MainManager.commandNo == 2)
                {
                    // キーが押された方向へ移動する
                    float x = 0 * speed;
                    // Command 2 moves the unit straight down at full speed, whatever the target
                    // is.
                    float y = -1 * speed;
                    this.rb.velocity = new Vector2(x, y);
                    this.PlayerDir(x, y);
                } else if (leaderPlayer != null && !isControl && this.MainManager.commandNo == 3)
                {
                    // Command 3 applies only to uncontrolled units and computes the formation spot
                    // from the leader's current position and the stored offset.
                    float x = leaderPlayer.transform.position.x - formationPos.x;
                    float y = leaderPlayer.transform.position.y - formationPos.y;
                    Vector3 newFolmationPostion = new Vector3(x, y);

                    // A sword unit leaves formation to charge only when the foe is within 1.4
                    // units and the unit is still within 1 unit of its spot, so it never drifts
                    // far from formation.
                    if (null != targetObject && charType == 1 && Vector3.Distance(transform.position, targetObject.transform.position) < 1.4f && Vector3.Distance(transform.position, newFolmationPostion) < 1f)
                    {

                        if (null == targetObject)
                        {
                            this.rb.velocity = Vector2.zero;
                            return;
                        }

                        Vector3 targetPostion = targetObject.transform.position;
                        float hypotenuseX = targetPostion.x - transform.position.x;
                        float hypotenuseY = targetPostion.y - transform.position.y;
                        //ラジアンを算出
                        float rad = Mathf.Atan2(hypotenuseY, hypotenuseX);
                        //度数を出す
                        float degree = rad * Mathf.Rad2Deg;
                        x = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
                        y = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;

                        this.rb.velocity = new Vector2(x, y);
                        this.PlayerDir(x, y);
                    } else if (Vector3.Distance(transform.position, newFolmationPostion) > .1f)
                    {


                        // More than 0.1 units from the spot, the unit walks back toward it at full
                        // speed; inside 0.1 it stops.
                        float hypotenuseX = newFolmationPostion.x - transform.position.x;
                        float hypotenuseY = newFolmationPostion.y - transform.position.y;
                        //ラジアンを算出
                        float rad = Mathf.Atan2(hypotenuseY, hypotenuseX);
                        //度数を出す
                        float degree = rad * Mathf.Rad2Deg;
                        x = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
                        y = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;
                        this.rb.velocity = new Vector2(x, y);
                        this.PlayerDir(x, y);
                    } else
                    {
                        // Once settled on the spot, a staff unit fires from there when the foe is
                        // within atkRange and the cooldown has passed; targetObject is non-null
                        // here because of the earlier early return.
                        this.rb.velocity = Vector2.zero;
                        if (charType == 2 && Vector3.Distance(transform.position, targetObject.transform.position) < atkRange && delay < delayCount)
                        {
                            //魔法ならば
                            //ファイヤーボールを生成
                            GameObject fireBall = Instantiate(fireBallPrefab,
                                                                         new Vector3(transform.position.x, transform.position.y, 0),
                                                                         Quaternion.identity);

                            // A foe with an Enemy component is aimed 0.2 below its pivot; any
                            // other foe is aimed 0.4 below.
                            if (null != targetObject.GetComponent<Enemy>())
                            {
                                //敵のとき
                                fireBall.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y - 0.2f, targetObject.transform.position.z);
                            }
                            else
                            {
                                //大型,ボス敵のとき
                                fireBall.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y - 0.4f, targetObject.transform.position.z);
                            }

                            // Each shot carries the firing unit's homing value, its target, this
                            // unit as parent, and a flag marking it as a player shot.
                            fireBall.GetComponent<FireBall>().homing = homing;

                            fireBall.GetComponent<FireBall>().targetObject = targetObject;
                            fireBall.GetComponent<FireBall>().parentGameObject = gameObject;
                            fireBall.GetComponent<FireBall>().isPlayer = true;

                            //現在地からターゲットへ回転する計算
                            float hypotenuseX = targetObject.transform.position.x - transform.position.x;
                            float hypotenuseY = targetObject.transform.position.y - transform.position.y;
                            //ラジアンを算出
                            float rad = Mathf.Atan2(hypotenuseY, hypotenuseX);
                            //度数を出す
                            float degree = rad * Mathf.Rad2Deg;
                            x = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
                            y = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;


                            // The computed x and y are used only to turn the unit toward the
                            // target; velocity stays zero while firing.
                            this.PlayerDir(x, y);
                            //オブジェクトわき位置の範囲外ならレイヤーを振る
                            if (moveDir == (int)MoveDir.TOP)
                            {
                                // A shot fired while facing up gets sorting order 15.
                                fireBall.GetComponent<SpriteRenderer>().sortingOrder = 15;
                            }

                            // Resetting the timer spaces shots by at least delay seconds.
                            delayCount = 0;
                        }

                    }

                } else
                {
                    //次の移動ベクトル
                    float newSpeedX = 0f;
                    float newSpeedY = 0f;

                    // The default branch covers uncontrolled units under other commands and the
                    // controlled unit in auto mode.
                    targetObject = serchTag(gameObject);

                    if (null == targetObject)
                    {
                        this.rb.velocity = Vector2.zero;//速度を0にする
                        return;
                    }

                    // Fleeing ends only after the foe is beyond atkRange, not at the atkRange/2
                    // where it began, so the unit does not flip between fleeing and firing at one
                    // distance.
                    if (nigeFlag && Vector3.Distance(transform.position, targetObject.transform.position) > atkRange)
                    {
                        nigeFlag = false;
                        // A large value lets the first shot after fleeing fire on the next
                        // in-range frame without waiting for the cooldown.
                        delayCount = 100f;
                    }

                    // Only staff units set nigeFlag. With atkRange 3, fleeing starts when the foe
                    // is closer than 1.5 and then continues on later frames regardless of distance
                    // until the check above clears it.
                    if (nigeFlag || (charType == 2 && Vector3.Distance(transform.position, targetObject.transform.position) < atkRange / 2))
                    {
                        nigeFlag = true;
                        //杖で一定以下の距離なら逃げる
                        Vector3 targetPostion = targetObject.transform.position;
                        float hypotenuseX = targetPostion.x - transform.position.x;
                        float hypotenuseY = targetPostion.y - transform.position.y;
                        //ラジアンを算出
                        float rad = Mathf.Atan2(hypotenuseY, hypotenuseX);
                        //度数を出す
                        float degree = rad * Mathf.Rad2Deg;
                        // Multiplying by -1 reverses the direction to the foe, so the unit moves
                        // straight away from it at full speed.
                        newSpeedX = Mathf.Cos(Mathf.Deg2Rad * degree) * speed * -1;
                        newSpeedY = Mathf.Sin(Mathf.Deg2Rad * degree) * speed * -1;
                        this.rb.velocity = new Vector2(newSpeedX, newSpeedY);
                        this.PlayerDir(newSpeedX, newSpeedY);



                        // Holding the timer at a third of delay while fleeing keeps the cooldown
                        // from completing during the escape.
                        delayCount = this.delay / 3;
                    }
                    else if (charType == 2 && Vector3.Distance(transform.position, targetObject.transform.position) < atkRange)
                    {
                        // Between atkRange/2 and atkRange, a staff unit stands still and fires
                        // whenever the cooldown allows.
                        this.rb.velocity = Vector2.zero;

                        if (delay < delayCount)
                        {
                            //魔法ならば
                            //ファイヤーボールを生成
                            GameObject fireBall = Instantiate(fireBallPrefab,
                                                                         new Vector3(transform.position.x, transform.position.y, 0),
                                                                         Quaternion.identity);

                            if (null != targetObject.GetComponent<Enemy>())
                            {
                                //敵のとき
                                fireBall.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y - 0.2f, targetObject.transform.position.z);
                            }
                            else
                            {
                                //大型,ボス敵のとき
                                fireBall.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y - 0.4f, targetObject.transform.position.z);
                            }

                            fireBall.GetComponent<FireBall>().homing = homing;

                            fireBall.GetComponent<FireBall>().targetObject = targetObject;
                            fireBall.GetComponent<FireBall>().parentGameObject = gameObject;
                            fireBall.GetComponent<FireBall>().isPlayer = true;

                            //現在地からターゲットへ回転する計算
                            float hypotenuseX = targetObject.transform.position.x - transform.position.x;
                            float hypotenuseY = targetObject.transform.position.y - transform.position.y;
                            //ラジアンを算出
                            float rad = Mathf.Atan2(hypotenuseY, hypotenuseX);
                            //度数を出す
                            float degree = rad * Mathf.Rad2Deg;
                            newSpeedX = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
                            newSpeedY = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;


                            this.PlayerDir(newSpeedX, newSpeedY);
                            //オブジェクトわき位置の範囲外ならレイヤーを振る
                            if (moveDir == (int)MoveDir.TOP)
                            {
                                fireBall.GetComponent<SpriteRenderer>().sortingOrder = 15;
                            }

                            // The next shot waits at least delay seconds.
                            delayCount = 0;
                        }

                    }
                    else
                    {

                        //次の移動ベクトル
                        if (null == targetObject)
                        {
                            this.rb.velocity = Vector2.zero;//速度を0にする
                            return;
                        }

                        //次の移動ベクトルの算定
                        Vector3 targetPostion = targetObject.transform.position;
                        float hypotenuseX = targetPostion.x - transform.position.x;
                        float hypotenuseY = targetPostion.y - transform.position.y;
                        //ラジアンを算出
                        float rad = Mathf.Atan2(hypotenuseY, hypotenuseX);
                        //度数を出す
                        float degree = rad * Mathf.Rad2Deg;
                        // Sword units at any distance, and staff units beyond atkRange, walk
                        // straight at the nearest foe.
                        newSpeedX = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
                        newSpeedY = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;

                        //移動して向きを変更
                        this.rb.velocity = new Vector2(newSpeedX, newSpeedY);
                        this.PlayerDir(newSpeedX, newSpeedY);
                    }
                }

            }

        }

    }

    /// <summary>
    /// 進行方向ベクトルから向きクラス変更
    /// </summary>
    void PlayerDir(float newX, float newY)
    {

        // Once life is at or below 0, facing is frozen, so a knock-back turn that is still pending
        // cannot rotate a dead unit.
        if (this.life <= 0)
        {
            //死んでいたら何もしない
            return;
        }

        // The larger velocity component picks the facing; when both components are equal in size,
        // including zero velocity, no branch matches and the previous facing and animation stay.
        if (newX > 0 && Mathf.Abs(newX) > Mathf.Abs(newY))
        {
            this.animator.SetBool("WorkUp", false);
            this.animator.SetBool("WorkRight", true);
            this.animator.SetBool("WorkLeft", false);
            this.animator.SetBool("WorkDown", false);
            this.moveDir = (int)MoveDir.RIGHT;
        }
        else if (newX < 0 && Mathf.Abs(newX) > Mathf.Abs(newY))
        {
            this.animator.SetBool("WorkUp", false);
            this.animator.SetBool("WorkRight", false);
            this.animator.SetBool("WorkLeft", true);
            this.animator.SetBool("WorkDown", false);
            this.moveDir = (int)MoveDir.LEFT;
        }
        else if (newY > 0 && Mathf.Abs(newX) < Mathf.Abs(newY))
        {
            this.animator.SetBool("WorkUp", true);
            this.animator.SetBool("WorkRight", false);
            this.animator.SetBool("WorkLeft", false);
            this.animator.SetBool("WorkDown", false);
            this.moveDir = (int)MoveDir.TOP;
        }
        else if (newY < 0 && Mathf.Abs(newX) < Mathf.Abs(newY))
        {
            this.animator.SetBool("WorkUp", false);
            this.animator.SetBool("WorkRight", false);
            this.animator.SetBool("WorkLeft", false);
            this.animator.SetBool("WorkDown", true);
            this.moveDir = (int)MoveDir.BUTTOM;
        }

    }

    /// <summary>
    /// ターゲットを格納する
    /// </summary>
    GameObject serchTag(GameObject nowObj)
    {
        // Returns the nearest foe that can be targeted, or null when none qualifies.
        float tmpDistance = 0f;
        float distance = 0f;
        GameObject target = null;
        try
        {
            // Scans the manager's enemy list; entries destroyed since they were added are null
            // under Unity's comparison and are skipped.
            foreach (GameObject obj in this.MainManager.enemyObjs)
            {

                if (null == obj)
                {
                    continue;
                }

                // A foe is skipped when its Enemy, BigEnemy or BossEnemy component has isTarget
                // false; an object with none of these components is still considered.
                if (obj.GetComponent<Enemy>())
                {
                    if (!obj.GetComponent<Enemy>().isTarget)
                    {
                        continue;
                    }
                }
                else if (obj.GetComponent<BigEnemy>())
                {
                    if (!obj.GetComponent<BigEnemy>().isTarget)
                    {
                        continue;
                    }
                }
                else if (obj.GetComponent<BossEnemy>() && !obj.GetComponent<BossEnemy>().isTarget)
                {
                    continue;
                }
                // Distance is measured from nowObj, which every call passes as this unit's own
                // object.
                tmpDistance = Vector3.Distance(obj.transform.position, nowObj.transform.position);

                // A distance of 0 marks that nothing has been chosen yet, so the first qualifying
                // foe is always taken and later ones replace it only when strictly closer.
                if (distance == 0 || distance > tmpDistance)
                {
                    distance = tmpDistance;
                    target = obj;
                }
            }
        }
        catch (MissingReferenceException)
        {
            Debug.Log("◆エラー");
            // Accessing a destroyed object throws MissingReferenceException. The manager is asked
            // to ReSearchTag its list, and the whole scan restarts by calling this method again.
            MainManager.ReSearchTag();
            return serchTag(nowObj);
        }

        return target;
    }

    //毎フレーム接触判定
    void OnCollisionStay2D(Collision2D col)
    {
        // Melee contact applies only to units that are not staff type and only against objects
        // tagged Enemy. The check that follows also demands that the cooldown has run.
        if ("Enemy" == col.gameObject.tag && charType != 2)
        {
            //魔法使いだったら剣の接触判定無し
            if (hitNow || delay > delayCount)
            {
                return;
            }
            //***接触時の処理***//
            bool searchFlg = false;
            // A touch alone does not count: three parallel lines, 0.6 long in the facing
            // direction, start 0.2 below the pivot and sit at 0 and ±hitRange sideways. Any one of
            // them must hit layerMask.
            if (moveDir == (int)MoveDir.TOP)
            {
                // The side lines are offset along transform.right, widening the probe across the
                // facing direction by hitRange on each side.
                searchFlg = Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0), transform.position - new Vector3(0, 0.2f, 0) + transform.up * 0.6f, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) + transform.right * hitRange, transform.position - new Vector3(0, 0.2f, 0) + transform.up * 0.6f + transform.right * hitRange, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) - transform.right * hitRange, transform.position - new Vector3(0, 0.2f, 0) + transform.up * 0.6f - transform.right * hitRange, layerMask);
            }
            else if (moveDir == (int)MoveDir.RIGHT)
            {
                searchFlg = Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0), transform.position - new Vector3(0, 0.2f, 0) + transform.right * 0.6f, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) + transform.up * hitRange, transform.position - new Vector3(0, 0.2f, 0) + transform.right * 0.6f + transform.up * hitRange, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) - transform.up * hitRange, transform.position - new Vector3(0, 0.2f, 0) + transform.right * 0.6f - transform.up * hitRange, layerMask);

            }
            else if (moveDir == (int)MoveDir.BUTTOM)
            {
                searchFlg = Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0), transform.position - new Vector3(0, 0.2f, 0) - transform.up * 0.6f, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) + transform.right * hitRange, transform.position - new Vector3(0, 0.2f, 0) - transform.up * 0.6f + transform.right * hitRange, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) - transform.right * hitRange, transform.position - new Vector3(0, 0.2f, 0) - transform.up * 0.6f - transform.right * hitRange, layerMask);

            }
            else if (moveDir == (int)MoveDir.LEFT)
            {
                searchFlg = Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0), transform.position - new Vector3(0, 0.2f, 0) - transform.right * 0.6f, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) + transform.up * hitRange, transform.position - new Vector3(0, 0.2f, 0) - transform.right * 0.6f + transform.up * hitRange, layerMask)
                           || Physics2D.Linecast(transform.position - new Vector3(0, 0.2f, 0) - transform.up * hitRange, transform.position - new Vector3(0, 0.2f, 0) - transform.right * 0.6f - transform.up * hitRange, layerMask);


            }

            // A unit whose moveDir matches none of the four directions never finds a hit here.
            if (!searchFlg)
            {
                return;
            }


            hitNow = true;
            if (col.gameObject.GetComponent<Enemy>())
            {
                col.gameObject.GetComponent<Enemy>().hit(gameObject);
            }
            else if (col.gameObject.GetComponent<BigEnemy>())
            {
                col.gameObject.GetComponent<BigEnemy>().hit(gameObject);
            }
            else
            {
                // A collider that has neither an Enemy nor a BigEnemy component is assumed to
                // carry a BossEnemy.
                col.gameObject.GetComponent<BossEnemy>().hit(gameObject);
            }

            hitNow = false;
            // Resetting the timer makes the next melee hit wait delay seconds, even while contact
            // continues.
            delayCount = 0;
        }
    }

    /// <summary>
    /// Called by foes to apply damage. It reads the attacker's direction, attack and type from
    /// whichever foe component it has, and returns without damage when there is none.
    /// </summary>
    public void hit(GameObject enemy)
    {
        //気絶中やすでに死んでいたら何もしない
        if (isDead)
        {
            return;
        }

        rb.velocity = Vector2.zero;
        // The stop and the knock-back timer are applied before the attacker is checked, so even a
        // null or unknown attacker freezes an uncontrolled unit for 0.2 s.
        knockBackTime = 0.2f;

        int enemyDir = 0;
        // This local atk holds the attacker's attack and hides the unit's own atk field for the
        // rest of the method.
        int atk = 0;
        int enemyCharType = 0;
        if (null == enemy)
        {
            return;
        }
        else if (enemy.GetComponent<Enemy>())
        {
            enemyDir = enemy.GetComponent<Enemy>().moveDir;
            atk = enemy.GetComponent<Enemy>().atk;
            enemyCharType = enemy.GetComponent<Enemy>().charType;
        }
        else if (enemy.GetComponent<BigEnemy>())
        {
            enemyDir = enemy.GetComponent<BigEnemy>().moveDir;
            atk = enemy.GetComponent<BigEnemy>().atk;
            enemyCharType = enemy.GetComponent<BigEnemy>().charType;
        }
        else if (enemy.GetComponent<BossEnemy>())
        {
            enemyDir = enemy.GetComponent<BossEnemy>().moveDir;
            atk = enemy.GetComponent<BossEnemy>().atk;
            enemyCharType = enemy.GetComponent<BossEnemy>().charType;
        }
        else
        {
            return;
        }

        // The float roll is truncated, so with knockBack 2 values below 1 give 0 and trigger
        // knock-back.
        int rand = (int)Random.Range(0f, knockBack);
        if (rand == 0)
        {
            if (enemyDir == (int)MoveDir.TOP)
            {
                //上にいた場合
                transform.position = new Vector3(transform.position.x, transform.position.y + knockBackRange, 0);
                // The unit is pushed knockBackRange along the attacker's facing, and its z is
                // forced to 0. After 0.05 s it turns back toward the attacker, here down for an
                // attacker facing up.
                StartCoroutine(HitMoveDir(0, -1));
            }
            else if (enemyDir == (int)MoveDir.RIGHT)
            {
                //右にいた場合
                transform.position = new Vector3(transform.position.x + knockBackRange, transform.position.y, 0);
                StartCoroutine(HitMoveDir(-1, 0));
            }
            else if (enemyDir == (int)MoveDir.BUTTOM)
            {
                //下にいた場合
                transform.position = new Vector3(transform.position.x, transform.position.y - knockBackRange, 0);
                StartCoroutine(HitMoveDir(0, 1));
            }
            else if (enemyDir == (int)MoveDir.LEFT)
            {
                //左にいた場合
                transform.position = new Vector3(transform.position.x - knockBackRange, transform.position.y, 0);
                StartCoroutine(HitMoveDir(1, 0));
            }
        }

        // Defense cuts a percentage: attacker atk 10 against def 20 gives 10 - 2 = 8. The floor
        // keeps every hit at least 1, as atk 1 against def 1 gives 0.99 and is raised to 1.
        float damage = atk - ((float)atk * def / 100f);
        if (damage < 1)
        {
            damage = 1;
        }
        //属性相性レート
        if (charType == 1)
        {
            //盾
            if (enemyCharType == 3)
            {
                //弓相手
                damage = damage * 1.2f;
            }
        }
        else if (charType == 2)
        {
            //杖
            if (enemyCharType == 1)
            {
                //盾相手
                damage = damage * 1.2f;
            }
        }
        else if (charType == 3)
        {
            //弓
            if (enemyCharType == 2)
            {
                //杖相手
                damage = damage * 1.2f;
            }

        }

        if (enemyCharType == 1 || enemyCharType == 3)
        {
            // Attacker types 1 and 3 play the KICK sound; any other type plays SWORD.
            BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.KICK);
        }
        else
        {
            BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.SWORD);
        }
        // Damage is truncated before it is subtracted: a 1.2 affinity turns 8 into 9.6, which
        // removes 9 life.
        life = life - (int)damage;
        // The life loss always applies; only the visual damage effect is throttled.
        if (deltaTime > 0.4f)
        {
            deltaTime = 0f;
            commonEffect.BattleDamege(gameObject);
        }

        if (life > 0)
        {
            return;
        }

        // Setting isDead first makes any later hit return at once and stops Update before
        // movement.
        this.isDead = true;
        if (!isControl)
        {
            // The new count goes into a temporary dictionary and is written back afterwards,
            // because changing teamPlayerNumMap while enumerating it would throw
            // InvalidOperationException.
            Dictionary<string, int> tmp = new Dictionary<string, int>();
            foreach (KeyValuePair<string, int> kvp in MainManager.teamPlayerNumMap)
            {
                if (animatorName == kvp.Key)
                {
                    tmp.Add(kvp.Key, MainManager.teamPlayerNumMap[kvp.Key] - 1);
                }
            }

            foreach (KeyValuePair<string, int> kvp in tmp)
            {
                MainManager.teamPlayerNumMap[kvp.Key] = kvp.Value;
            }
        }

        // Removing the body from the physics simulation stops collisions, so no further contact
        // callbacks or pushes reach the corpse.
        GetComponent<Rigidbody2D>().simulated = false;
        //攻撃以下処理をfalse
        this.animator.SetBool("WorkUp", false);
        this.animator.SetBool("WorkRight", false);
        this.animator.SetBool("WorkLeft", false);
        this.animator.SetBool("WorkDown", false);


        //体力が0以下ならやられモーション
        this.animator.SetBool("Dead", true);
        // Leaves 0.6 s for the Dead animation before Destory runs.
        Invoke("Destory", 0.6f);

        // Untagging happens before deadLeader, so the fallen leader is not found by its tag search
        // and is not weakened along with the others.
        tag = "Untagged";
        // Only the controlled unit's death outside stage 0 shows the dialog and weakens the team.
        if (MainManager.StageNo != 0 && isControl)
        {
            //プレイヤーが死んだら戦力ダウン

            GameObject obj = GameObject.FindGameObjectWithTag("MainManager");
            obj.GetComponent<MainManager>().ShowPlayerReaderDeadDialog();
            deadLeader();
        }
    }

    /// <summary>
    /// 自身の消滅処理
    /// </summary>
    void Destory()
    {
        // The controlled unit is only deactivated, not destroyed, so references to it stay valid;
        // it is also removed from targeting.
        if (isControl)
        {
            this.gameObject.SetActive(false);
            this.isTarget = false;
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// ノックバック後に向きを変更
    /// </summary>
    IEnumerator HitMoveDir(int x, int y)
    {
        // Waits 0.05 s after the knock-back jump before turning the unit; the int arguments are
        // passed to PlayerDir as floats.
        yield return new WaitForSeconds(.05f);
        PlayerDir(x, y);

        yield return null;
    }

    /// <summary>
    /// リーダー死亡判定
    /// </summary>
    void deadLeader()
    {
        SoundManager.Instance.PlayKillMainPlayerSE();
        GameObject[] player = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < player.Length; i++)
        {
            if (null != player[i].GetComponent<Player2>())
            {
                Player2 tmpPlayer = player[i].GetComponent<Player2>();
                // Each unit found by the Player tag loses a third of atk and def in integer
                // division: atk 10 becomes 7, atk 7 becomes 5, while def 1 stays 1 because 1/3 is
                // 0.
                tmpPlayer.atk = tmpPlayer.atk - tmpPlayer.atk / 3;
                tmpPlayer.def = tmpPlayer.def - tmpPlayer.def / 3;
            }
            else if (null != player[i].GetComponent<BigPlayer>())
            {
                BigPlayer tmpPlayer = player[i].GetComponent<BigPlayer>();
                tmpPlayer.atk = tmpPlayer.atk - tmpPlayer.atk / 3;
                tmpPlayer.def = tmpPlayer.def - tmpPlayer.def / 3;
            }
        }
    }
}
