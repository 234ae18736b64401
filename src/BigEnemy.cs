/*
 * Drives a hatchable enemy through two phases: an egg that counts down `bornCount` while play is
 * running, then a hatched creature that regenerates, chases the nearest targetable player and
 * strikes on contact. Update owns the timers and steering, serchTag picks the target from
 * MainManager.playerObjs, and EnemyDir turns a velocity into an animator direction and `moveDir`.
 * Players call hit to deal damage, which may trigger knockback, a sound effect, a damage popup and
 * death. OnCollisionStay2D uses `moveDir`, `delayCount` and `hitNow` to decide when this enemy
 * strikes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigEnemy : MonoBehaviour
{
    // Mainmanagerオブジェクト
    private GameObject MainManagerObj;
    private float knockBackRange = 0.2f;        //ノックバックした時に戻る距離
    public bool move = true;                    //移動できるか
    /// <summary>
    /// Overwritten with the starting `life` in Start, so the 30 here never takes effect.
    /// </summary>
    private float maxLife = 30;                 //最大体力
    public float life = 5;                      //現在の体力
    public int atk = 1;                         //攻撃力
    public int def = 1;                         //防御力
    public float speed = 1;                     //移動スピード
    public float delay = 0.5f;                  //攻撃に入る前に時間やめる
    public int charType = 1;                    //キャラ属性
    public int exPoint = 1;                     //EXP値
    /// <summary>
    /// Seconds left as an egg; any value above zero makes Start set the object up as an egg.
    /// </summary>
    public float bornCount = 3;
    private Rigidbody2D rb;
    private Animator animator;
    public string animatorName;
    public int recoveryPoint = 1;               //回復値
    public float homing = 1;                    //索敵範囲
    public int knockBack = 2;                   //ノックバック確率
    /// <summary>
    /// Counts down from 0.2 after a knockback, and steering pauses while it is above zero.
    /// </summary>
    private float knockBackTime = 0;
    public int moveDir;
    private GameObject targetObject;
    public bool isTarget = false;
    /// <summary>
    /// The first regeneration tick comes after 3 seconds, and later ticks come every 2 seconds
    /// (reset in Update).
    /// </summary>
    private float recoveryCount = 3;            //HPの回復時間

    public LayerMask layerMask;                 //オブジェクトのLayerMask

    /// <summary>
    /// Set only while a player's hit is being called, so a nested collision callback cannot start a
    /// second strike.
    /// </summary>
    private bool hitNow = false;                //接触しているか
    private float hitRange = 0.2f;              //ヒットの判定の範囲
    private float hitRange2 = 0.4f;             //ヒットの判定の範囲2

    /// <summary>
    /// Replaced in Start by the species array matching `animatorName`; any other name keeps the
    /// array assigned here. Index 0 is the resting egg and index 1 the egg about to hatch.
    /// </summary>
    public Sprite[] egg;
    public Sprite[] hamuEgg;
    public Sprite[] usagiEgg;
    public Sprite[] goriraEgg;
    public Sprite[] kumaEgg;
    public Sprite[] dragonEgg;

    private float delayCount = 0;               //delay用のカウント
    /// <summary>
    /// Set only by Update once `bornCount` has run out. Until then hit ignores damage and
    /// OnCollisionStay2D never strikes.
    /// </summary>
    private bool isBorn = false;

    private CommonEffect commonEffect;
    /// <summary>
    /// Time since the last damage popup. It grows every frame, even outside play, and is reset in
    /// hit.
    /// </summary>
    private float deltaTime = 0;

    private GameObject BattleSEManager;

    private MainManager MainManager;

    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        MainManagerObj = GameObject.FindGameObjectWithTag("MainManager");
        MainManager = MainManagerObj.GetComponent<MainManager>();
        BattleSEManager = GameObject.Find("BattleSEManager");
        // Taken as the regeneration cap, so the inspector value of `life` is also the maximum.
        maxLife = life;

        // Egg and hatched setups use different object scales, child scales and collider shapes,
        // and Update repeats the hatched values when hatching happens later.
        if(bornCount>0)
        {
            //孵化前のターン
            if(animatorName=="Hamu")
            {
                egg=hamuEgg;
            }
            else if(animatorName=="Dragon")
            {
                egg=dragonEgg;
            }
            else if(animatorName=="Usagi")
            {
                egg=usagiEgg;
            }
            else if(animatorName=="Morikuma")
            {
                egg = kumaEgg;
            }
            else if(animatorName=="Gorira")
            {
                egg = goriraEgg;
            }

            // Needs the chosen array to hold at least two sprites, because Update later switches
            // to index 1.
            GetComponent<SpriteRenderer>().sprite = egg[0];
            transform.localScale = new Vector3(1, 1, 1);
            transform.GetChild(0).transform.localScale = new Vector3(3, 3, 3);
            GetComponent<CircleCollider2D>().offset = new Vector2(0, -0.2f);  
            GetComponent<CircleCollider2D>().radius = 0.48f;
        }
        else
        {
            //孵化後
            transform.localScale = new Vector3(6, 6, 6);
            transform.GetChild(0).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            GetComponent<CircleCollider2D>().offset = new Vector2(0, -0.06f);  
            GetComponent<CircleCollider2D>().radius = 0.08f;
            // An enemy placed already hatched still has `isBorn` false until its first Update
            // during play.
            animator.enabled = true;
        }

        commonEffect = new CommonEffect();
    }

    void Update()
    {
        // After a clear the enemy is frozen before any timer advances.
        if(MainManager.isGameClear)
        {
            rb.velocity=Vector2.zero;
            return;
        }

        deltaTime += Time.deltaTime;

        if(MainManager.isPlay)
        {
            if(bornCount>0)
            {
                bornCount -= Time.deltaTime;

                //孵化3秒前
                if(bornCount<=3)
                {
                    // With the default `bornCount` of 3 this is true from the first play frame, so
                    // the second egg sprite shows for the whole countdown.
                    GetComponent<SpriteRenderer>().sprite = egg[1];
                }
            }
            else
            {
                //孵化
                isBorn = true;
                // Runs on every frame after hatching, not once. Hatching begins on the frame after
                // the countdown reaches zero or below.
                animator.enabled = true;

                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                transform.localScale = new Vector3(6, 6, 6);
                transform.GetChild(0).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                GetComponent<CircleCollider2D>().offset = new Vector2(0, -0.06f);  
                GetComponent<CircleCollider2D>().radius = 0.08f;
            }

            // Once its life is gone, it waits for Destory without acting.
            if(isBorn && life > 0)
            {
                // Everything in this block stops once life reaches zero, so a dead enemy only
                // waits for its delayed destroy.
                isTarget = true;
                delayCount += Time.deltaTime;
                knockBackTime -= Time.deltaTime;
                recoveryCount -= Time.deltaTime;

                //回復
                if(recoveryCount <= 0)
                {
                    recoveryCount = 2;
                    // The check happens before adding, so life can end above the cap. For example,
                    // maxLife 5, life 4.5 and recoveryPoint 1 give 5.5.
                    if(life < maxLife) //最大HPを超えなければ回復
                    {
                        life += recoveryPoint;
                    }
                }


                //ノックバック中は移動不可
                if (knockBackTime > 0)
                {
                    // Returning here keeps whatever velocity hit left, which is zero when a
                    // knockback happened. Regeneration and `delayCount` still run during the
                    // pause.
                    return;
                }

                float newX = 0;
                float newY = 0;
                //オブジェクトを検索
                targetObject = serchTag(this.gameObject);

                // With no targetable player the enemy stands still and keeps its last facing.
                if (targetObject == null)
                {
                    rb.velocity = Vector2.zero;
                }
                else
                {
                    //ターゲットとの角度を求める
                    Vector3 targetPos = targetObject.transform.position;
                    float deltaX = targetPos.x - transform.position.x;
                    float deltaY = targetPos.y - transform.position.y;
                    // The angle round trip yields the unit vector toward the target scaled by
                    // `speed`. For example, a target 3 right and 4 up with speed 1 gives velocity
                    // (0.6, 0.8).
                    float rad = Mathf.Atan2(deltaY, deltaX);//ラジアン
                    float dig = rad * Mathf.Rad2Deg;//ラジアンを度に変える
                    newX = Mathf.Cos(Mathf.Deg2Rad * dig) * speed;
                    newY = Mathf.Sin(Mathf.Deg2Rad * dig) * speed;

                    rb.velocity = new Vector2(newX, newY);

                    // Called every frame while chasing, so facing follows the target continuously.
                    EnemyDir(newX, newY);
                }
            }
        }
    }

    /// <summary>
    /// Picks the axis with the larger magnitude: (0.6, 0.8) has |y| &gt; |x| and y &gt; 0, so it
    /// gives TOP and WorkUp. Equal magnitudes or a zero vector match no branch, which leaves the
    /// animator flags and `moveDir` as they were.
    /// </summary>
    void EnemyDir(float newX, float newY)
    {
        //死亡中は方向を設定しない
        if(life<=0)
        {
            return;
        }

        if (newX > 0 && Mathf.Abs(newX) > Mathf.Abs(newY))
        {
            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            moveDir = (int)MoveDir.RIGHT;
        }
        else if (newX < 0 && Mathf.Abs(newX) > Mathf.Abs(newY))
        {
            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", true);
            animator.SetBool("WorkDown", false);
            moveDir = (int)MoveDir.LEFT;
        }
        else if (newY > 0 && Mathf.Abs(newX) < Mathf.Abs(newY))
        {
            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            moveDir = (int)MoveDir.TOP;
        }
        else if (newY < 0 && Mathf.Abs(newX) < Mathf.Abs(newY))
        {
            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", true);
            moveDir = (int)MoveDir.BUTTOM;
        }
    }


    /// <summary>
    /// Returns the closest player in MainManager.playerObjs that is not excluded by its own
    /// `isTarget` flag, or null if there is none. Null entries are skipped.
    /// </summary>
    GameObject serchTag(GameObject nowObj)
    {
        float tagDistance = 0;
        float targetDistance = 0;
        GameObject targetObj = null;


        try
        {
            //Playerをターゲットにする
            foreach (GameObject obj in MainManager.playerObjs)
            {
                if(obj==null)
                {
                    continue;
                }

                // Objects with neither Player2 nor BigPlayer are not filtered and can still be
                // chosen.
                if(obj.GetComponent<Player2>())
                {
                    if(obj.GetComponent<Player2>().isTarget==false)
                        continue;
                }
                else if(obj.GetComponent<BigPlayer>())
                {
                    if(obj.GetComponent<BigPlayer>().isTarget==false)
                        continue;
                }

                tagDistance = Vector3.Distance(obj.transform.position, nowObj.transform.position);
                // A `targetDistance` of zero stands for "nothing chosen yet", so the first
                // candidate is always taken and later ones replace it only when strictly closer.
                if (targetDistance == 0 || targetDistance > tagDistance)
                {
                    targetDistance = tagDistance;
                    targetObj = obj;
                }
            }
        }
        catch (MissingReferenceException)
        {
            // Touching a destroyed player object lands here; after ReSearchTag the whole search
            // restarts from the beginning.
            MainManager.ReSearchTag();
            return serchTag(nowObj);
        }

        return targetObj;

    }

    /// <summary>
    /// Applies one attack from a player. Eggs and callers with neither Player2 nor BigPlayer take
    /// no damage. The attacker's `moveDir`, `atk` and `charType` drive knockback, damage and sound.
    /// </summary>
    public void hit(GameObject player)
    {
        //孵化中はダメージはくらわない
        if(isBorn==false)
        {
            return;
        }

        int hitDir=0;
        int playerAtk=0;
        int playerCharType=0;

        if(player==null)
        {
            return;
        }

        if(player.GetComponent<Player2>())
        {
            hitDir = player.GetComponent<Player2>().moveDir;
            playerAtk = player.GetComponent<Player2>().atk;
            playerCharType = player.GetComponent<Player2>().charType;
        }
        else if(player.GetComponent<BigPlayer>())
        {
            hitDir = player.GetComponent<BigPlayer>().moveDir;
            playerAtk = player.GetComponent<BigPlayer>().atk;
            playerCharType = player.GetComponent<BigPlayer>().charType;
        }
        else
        {
            return;
        }

        //ノックバック
        int knock = (int)UnityEngine.Random.Range(0, (float)knockBack);
        // The float overload of Random.Range can return any value from 0 to knockBack, and
        // truncation makes knock zero only for values below 1. With knockBack 2 that is roughly
        // half of all hits.
        if (knock == 0)
        {
            rb.velocity = Vector2.zero;
            knockBackTime = 0.2f;

            // The enemy is pushed 0.2 units in the attacker's facing direction, and z is forced to
            // 0.
            if (hitDir == (int)MoveDir.TOP)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + knockBackRange, 0);
                // The coroutine makes the enemy face back along the push after 0.05 s. Here (0,
                // -1) makes EnemyDir pick BUTTOM, so an enemy pushed upward faces down toward its
                // attacker.
                StartCoroutine(HitMoveDir(0, -1));
            }
            else if (hitDir == (int)MoveDir.RIGHT)
            {
                transform.position = new Vector3(transform.position.x + knockBackRange, transform.position.y, 0);
                StartCoroutine(HitMoveDir(-1, 0));
            }
            else if (hitDir == (int)MoveDir.BUTTOM)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - knockBackRange, 0);
                StartCoroutine(HitMoveDir(0, 1));
            }
            else if (hitDir == (int)MoveDir.LEFT)
            {
                transform.position = new Vector3(transform.position.x - knockBackRange, transform.position.y, 0);
                StartCoroutine(HitMoveDir(1, 0));
            }

        }

        //ダメージ計算
        float damege = playerAtk - playerAtk*def/100;
        //ダメージは１以下にはならない
        if(damege < 1)
        {
            // The damage above uses integer math before becoming float. With atk 10 and def 25,
            // 10*25/100 = 2 gives 8; with def 1, 10/100 truncates to 0 and gives the full 10. A
            // result below 1 is raised to 1.
            damege = 1;
        }
        //タイプ相性
        if(charType==(int)CharType.ATK)
        {
            // Each type takes 1.2x from one attacker type: ATK from MAA, VIT from ATK, and MAA
            // from VIT. All other pairings keep the base damage.
            if(playerCharType == (int)CharType.MAA)
            {
                damege *= 1.2f;
            }

        }
        else if(charType==(int)CharType.VIT)
        {
            if(playerCharType == (int)CharType.ATK)
            {
                damege *= 1.2f;
            }
        }
        else if(charType==(int)CharType.MAA)
        {
            if(playerCharType == (int)CharType.VIT)
            {
                damege *= 1.2f;
            }
        }

        // Only the sound depends on the attacker's type here; the damage does not.
        if(playerCharType == (int)CharType.ATK || playerCharType == (int)CharType.MAA)
        {
            //バトルSE：戦闘中
            BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.KICK);
        }
        else
        {
            //バトルSE：戦闘中
            BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.SWORD);
        }

        // The multiplied damage is truncated again, so 8 * 1.2 = 9.6 removes 9 life, and 1 * 1.2
        // still removes only 1.
        life -= (int)damege;

        //ダメージ表示
        if (deltaTime > 0.4f)
        {
            // Popups are throttled to at most one per 0.4 s, while damage itself is applied on
            // every call.
            deltaTime = 0;
            commonEffect.BattleDamege(this.gameObject);
        }

        // Life may go below zero. Only a Player2 whose `isControl` is set earns EXP; BigPlayer
        // attackers and uncontrolled Player2 attackers get none.
        if (life <= 0)
        {
            //プレイヤーが操作キャラならEXP取得値を渡す
            if (player.GetComponent<Player2>())
            {
                if (player.GetComponent<Player2>().isControl)
                {
                    player.GetComponent<Player2>().getExPoint += exPoint;
                }
            }

            // Turning off physics simulation stops movement and collision callbacks during the 0.6
            // s before the death animation ends in removal.
            GetComponent<Rigidbody2D>().simulated = false;
            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            animator.SetBool("Dead", true);
            // Calls Destory by name, so renaming that method would silently break removal.
            Invoke("Destory", 0.6f);
            tag = "Untagged";
        }
        else
        {
            return;
        }
    }

    //死んだらオブジェクトを消去
    private void Destory()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Waits one short delay and then sets facing from (x, y). It has no effect if the enemy dies
    /// in between, because EnemyDir ignores calls when life is zero or below.
    /// </summary>
    private IEnumerator HitMoveDir(int x, int y)
    {
        yield return new WaitForSeconds(0.05f);
        EnemyDir(x,y);
        yield return null;
    }

    /// <summary>
    /// Strikes a touching "Player" only after hatching and once `delay` seconds of `delayCount`
    /// have passed since the last strike.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (hitNow || delay > delayCount || isBorn==false)
                return;

            bool isHit = false;
            // Five parallel lines of length 2 are cast from 0.4 below the centre in the facing
            // direction, offset sideways by 0, ±hitRange and ±hitRange2. Any collider in layerMask
            // on those lines counts, whether or not it is the touching player.
            if (moveDir == (int)MoveDir.TOP)
            {
                isHit = Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f), (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.up * 2f, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.right * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.up * 2f + transform.right * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.right * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.up * 2f - transform.right * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.right * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.up * 2f + transform.right * hitRange2, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.right * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.up * 2f - transform.right * hitRange2, layerMask);
            }
            else if (moveDir == (int)MoveDir.RIGHT)
            {
                isHit = Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f), (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.right * 2f, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.up * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.right * 2f + transform.up * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.up * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.right * 2f - transform.up * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.up * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.right * 2f + transform.up * hitRange2, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.up * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) + transform.right * 2f - transform.up * hitRange2, layerMask);
            }
            else if (moveDir == (int)MoveDir.BUTTOM)
            {
                isHit = Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f), (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.up * 2f, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.right * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.up * 2f + transform.right * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.right * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.up * 2f - transform.right * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.right * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.up * 2f + transform.right * hitRange2, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.right * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.up * 2f - transform.right * hitRange2, layerMask);
            }
            else if (moveDir == (int)MoveDir.LEFT)
            {
                isHit = Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f), (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.right * 2f, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.up * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.right * 2f + transform.up * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.up * hitRange, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.right * 2f - transform.up * hitRange, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) + transform.up * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.right * 2f + transform.up * hitRange2, layerMask)
                        || Physics2D.Linecast(transform.position - new Vector3(0f, 0.4f, 0f) - transform.up * hitRange2, (transform.position - new Vector3(0f, 0.4f, 0f)) - transform.right * 2f - transform.up * hitRange2, layerMask);
            }

            //攻撃範囲外
            if (!isHit)
                return;

            // `hitNow` stays set only during the player's hit call.
            hitNow = true;
            if(col.gameObject.GetComponent<Player2>())
            {
                col.gameObject.GetComponent<Player2>().hit(this.gameObject);
            }
            else
            {
                // Any "Player" without Player2 is assumed to carry BigPlayer.
                col.gameObject.GetComponent<BigPlayer>().hit(this.gameObject);
            }
            // Resetting `delayCount` starts the wait before the next strike.
            hitNow = false;
            delayCount = 0;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
    }
}
