/*
 * Runs one enemy unit through a battle. Each frame Update refreshes the HP gauge, waits until the
 * battle or the move flag starts it, regenerates life, then asks serchTag for the nearest
 * targetable player unit. It then chases that unit, or for a staff unit (charType 2) keeps its
 * distance and launches FireBall shots. Melee damage is dealt from OnCollisionStay2D, and incoming
 * damage is taken in hit, which handles knockback, type rates, sound, death, experience and the
 * leader penalty. delayCount gates every attack, knockBackTime pauses steering after a hit, and
 * isDead stops all behaviour. Start must run before any other method, because every other method
 * uses the MainManager, BattleSEManager, animator and effect objects it fetches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy unit, the enemy-side counterpart of Player2. Needs an Animator and a Rigidbody2D on the
/// same object, plus a scene object tagged "MainManager" and one named "BattleSEManager" when Start
/// runs. It waits until the battle starts (MainManager.isPlay), or until move is set for units
/// summoned mid-battle.
/// </summary>
public class Enemy : MonoBehaviour
{
    private GameObject MainManagerObj; //MainManagerオブジェクト取得用

    /// <summary>
    /// Lets Update act before MainManager.isPlay turns true. Without it, a unit waits for the
    /// battle to start.
    /// </summary>
    public bool move; //移動フラグ(召喚された敵は最初から動く)
    private Rigidbody2D rb;//剛体
    private Animator animator;

    /// <summary>
    /// Start overwrites this with life, so the inspector value of maxLife has no effect. It is also
    /// the divisor for the HP gauge width.
    /// </summary>
    public float maxLife = 30f;
    public float life = 30f;//体力
    public int atk = 3;//攻撃力
    public int def = 1;//守備力
    public float speed = 2f;//移動速度
    /// <summary>
    /// Seconds that delayCount must exceed between two attacks. The same value gates both melee
    /// hits and fireball launches.
    /// </summary>
    public float delay = 0.5f;//実行間隔
    public int charType = 1;//キャラタイプ(1:剣、2:杖、3:巨人)
    public int exPoint = 1;//倒したときに付与する経験値
    /// <summary>
    /// Only the value 1 matters. A unit with it calls deadLeader on death on any stage but StageNo
    /// 0.
    /// </summary>
    public int readerFlg = 0;//リーダーは１

    GameObject targetObject;//ターゲットオブジェクト
    /// <summary>
    /// Written only through EnemyDir and compared with MoveDir values. It picks the melee probe
    /// direction and the fireball sorting order.
    /// </summary>
    public int moveDir;//移動方向(0:上、1:右、2:下、3:左)
    /// <summary>
    /// Set to 0.2 in hit and counted down in Update. While it is above zero the unit does not
    /// steer, so the knockback position holds.
    /// </summary>
    float knockBackTime;//ノックバック中時間
    public LayerMask layerMask;//レイヤーマスク
    /// <summary>
    /// For a staff unit it sets three distance bands. With atkRange 3, the unit flees inside 1.5,
    /// stands and fires between 1.5 and 3, and chases beyond 3.
    /// </summary>
    public float atkRange = 3f;//魔法攻撃可能範囲
    public int recoveryPoint = 1;//自動回復値
    /// <summary>
    /// Counts down only while the unit is active and alive, so no life is regained before the
    /// battle starts or after death.
    /// </summary>
    float recoveryCount = 2f;//自動回復カウンタ
    public float homing = 1f;//追尾度.
    /// <summary>
    /// hit draws Random.Range(0, knockBack) and truncates it. The unit is pushed only on 0, so with
    /// the default 2, about half of all hits cause knockback.
    /// </summary>
    public int knockBack = 2;//ノックバックする確率(n:ノックバックしない確率)
    /// <summary>
    /// True only while the target's hit method runs from OnCollisionStay2D. A contact callback
    /// during that time is ignored.
    /// </summary>
    bool hitNow = false;//現在攻撃中かどうか

    public GameObject fireBallPrefab; //炎オブジェクト
    public GameObject hpGage;
    float knockBackRange = 0.3f;//攻撃を受けた時のノックバック距離
    public bool isTarget;//プレイヤーのターゲットになってるかどうか
    /// <summary>
    /// Once set, fleeing continues even after the target comes back beyond atkRange/2. It is
    /// cleared only when the distance exceeds atkRange.
    /// </summary>
    bool nigeFlag;//魔法使い逃げモード

    bool isDead;//死亡中モードフラグ
    /// <summary>
    /// Grows by the frame time and is reset to 0 after each attack. Setting it to 100 when fleeing
    /// ends makes the next fireball launch at once instead of waiting a full delay.
    /// </summary>
    float delayCount;//攻撃時のディレイカウント
    /// <summary>
    /// Sideways offset of the two outer melee probe lines. Together with the centre line they form
    /// a strip 0.2 wide.
    /// </summary>
    float hitRange = 0.1f;//斜めの当たり範囲設定

    CommonEffect commonEffect;//共通演出系クラス
    /// <summary>
    /// Seconds since the damage effect last played. It accumulates from the first frame, even
    /// before the battle starts, so the first hit always shows the effect.
    /// </summary>
    float deltaTime = 0;

    GameObject BattleSEManager;
    MainManager MainManager;

    void Start()
    {
        this.animator = this.GetComponent<Animator>();
        this.rb = this.GetComponent<Rigidbody2D>();
        this.MainManagerObj = GameObject.FindGameObjectWithTag("MainManager");
        this.MainManager = MainManagerObj.GetComponent<MainManager>();
        this.BattleSEManager = GameObject.Find("BattleSEManager");
        // The starting life becomes the cap, as for Player2.
        this.maxLife = this.life;
        this.commonEffect = new CommonEffect();
    }

    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    void Update()
    {
        // Once the game is cleared the unit freezes. Its gauge and timers also stop, because this
        // return comes before them.
        if (this.MainManager.isGameClear)
        {
            rb.velocity = Vector2.zero;//速度を0にする
            return;
        }
        deltaTime += Time.deltaTime;

        if (null != hpGage)
        {
            // With life 15 and maxLife 30 the gauge is half width. Damage can push life below 0,
            // hence the clamp to 0.
            float calc = life / maxLife;
            if (calc <= 0)
            {
                calc = 0;
            }
            hpGage.transform.localScale = new Vector3(calc, 1f, 1f);
        }

        // This return comes before isTarget is assigned. Until the unit moves, isTarget keeps
        // whatever value it already had.
        if (!this.MainManager.isPlay && !move)
        {
            return;
        }

        // Targetable from the moment it moves, until it dies: a dead enemy waits for Destory.
        isTarget = !isDead;
        if (isDead)
        {
            return;
        }
        // These timers advance only for a live, active unit. Dead units and units still waiting
        // for the battle keep their counts.
        delayCount += Time.deltaTime;
        this.knockBackTime -= Time.deltaTime;
        this.recoveryCount -= Time.deltaTime;
        // Every 2 seconds regain recoveryPoint, capped at maxLife.
        if (this.recoveryCount <= 0)
        {
            // With life 29, maxLife 30 and recoveryPoint 3, life becomes 32 and is then capped
            // back to 30.
            recoveryCount = 2f;
            if (life < maxLife)
            {
                life = life + recoveryPoint;
                if (maxLife < life)
                {
                    life = maxLife;
                }
            }
        }

        // Stops steering for 0.2 s after a hit.
        if (knockBackTime > 0)
        {
            return;
        }

        // The target is chosen again every frame, so the unit switches to a closer player unit as
        // soon as one appears.
        targetObject = serchTag(gameObject);
        if (null == targetObject)
        {
            // No targetable player unit is left, so the unit stands still rather than keep its
            // last velocity.
            this.rb.velocity = Vector2.zero;
            return;
        }

        float newSpeedX = 0f;
        float newSpeedY = 0f;
        float distance = Vector3.Distance(transform.position, targetObject.transform.position);

        // A staff unit flees once closer than atkRange/2 and keeps fleeing until beyond atkRange.
        if (nigeFlag && distance > atkRange)
        {
            // Fleeing ends only beyond atkRange. The gap between atkRange/2 and atkRange stops the
            // unit from switching between fleeing and firing every frame.
            nigeFlag = false;
            delayCount = 100f;
        }

        if (nigeFlag || (charType == 2 && distance < atkRange / 2))
        {
            nigeFlag = true;
            //杖で一定以下の距離なら逃げる
            float rad = Mathf.Atan2(targetObject.transform.position.y - transform.position.y, targetObject.transform.position.x - transform.position.x);
            float degree = rad * Mathf.Rad2Deg;
            newSpeedX = Mathf.Cos(Mathf.Deg2Rad * degree) * speed * -1;
            newSpeedY = Mathf.Sin(Mathf.Deg2Rad * degree) * speed * -1;
            this.rb.velocity = new Vector2(newSpeedX, newSpeedY);
            this.EnemyDir(newSpeedX, newSpeedY);

            delayCount = this.delay / 3;
        }
        else if (charType == 2 && distance < atkRange)
        {
            // While casting, the unit stands still even if the target moves, until the distance
            // leaves this band.
            this.rb.velocity = Vector2.zero;

            // At most one fireball per delay seconds.
            if (delay < delayCount)
            {
                //ファイヤーボールを生成
                GameObject fireBall = Instantiate(fireBallPrefab,
                                                             new Vector3(transform.position.x, transform.position.y, 0),
                                                             Quaternion.identity);

                // Aim 0.2 below a Player2's position and 0.4 below anything else.
                if (null != targetObject.GetComponent<Player2>())
                {
                    fireBall.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y - 0.2f, targetObject.transform.position.z);
                }
                else
                {
                    fireBall.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y - 0.4f, targetObject.transform.position.z);
                }

                // The shot gets this unit's homing, the live target and this unit as caster.
                // isPlayer false makes the shot strike only Player-tagged units.
                fireBall.GetComponent<FireBall>().homing = homing;
                fireBall.GetComponent<FireBall>().targetObject = targetObject;
                fireBall.GetComponent<FireBall>().parentGameObject = gameObject;
                fireBall.GetComponent<FireBall>().isPlayer = false;

                // Turns toward the target while casting; velocity stays zero.
                float rad = Mathf.Atan2(targetObject.transform.position.y - transform.position.y, targetObject.transform.position.x - transform.position.x);
                float degree = rad * Mathf.Rad2Deg;
                newSpeedX = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
                newSpeedY = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;
                this.EnemyDir(newSpeedX, newSpeedY);
                //上向きならキャラの後ろに入る
                if (moveDir == (int)MoveDir.TOP)
                {
                    fireBall.GetComponent<SpriteRenderer>().sortingOrder = 15;
                }

                // Restarts the cooldown, so the next fireball needs another delay seconds in
                // range.
                delayCount = 0;
            }
        }
        else
        {
            // Sword and giant units chase at any distance, and a staff unit chases when beyond
            // atkRange. The velocity always has magnitude speed and points at the target's current
            // position.
            float rad = Mathf.Atan2(targetObject.transform.position.y - transform.position.y, targetObject.transform.position.x - transform.position.x);
            float degree = rad * Mathf.Rad2Deg;
            newSpeedX = Mathf.Cos(Mathf.Deg2Rad * degree) * speed;
            newSpeedY = Mathf.Sin(Mathf.Deg2Rad * degree) * speed;

            //移動して向きを変更
            this.rb.velocity = new Vector2(newSpeedX, newSpeedY);
            this.EnemyDir(newSpeedX, newSpeedY);
        }
    }

    /// <summary>
    /// 進行方向ベクトルから向きを変更
    /// </summary>
    void EnemyDir(float newX, float newY)
    {
        //死んでいたら何もしない
        if (this.life <= 0)
        {
            // HitMoveDir turns the unit 0.05 s after a knockback. Without this check, a fatal hit
            // would switch a walk bool back on over the Dead animation.
            return;
        }

        // The dominant axis picks the facing; a tie keeps the previous one.
        if (newX > 0 && Mathf.Abs(newX) > Mathf.Abs(newY))
        {
            // Exactly one walk bool is set true in each branch, so the animator plays one
            // direction at a time. A zero vector or an exact diagonal such as (3, 3) matches no
            // branch.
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
    /// Nearest entry of MainManager.playerObjs, skipping null entries and units whose isTarget is
    /// false.
    /// </summary>
    GameObject serchTag(GameObject nowObj)
    {
        // A distance of 0 means nothing has been chosen yet. For units at 4 and then 2, the first
        // sets distance 4 and the second replaces it because 2 is smaller.
        float tmpDistance = 0f;
        float distance = 0f;
        GameObject target = null;
        try
        {
            foreach (GameObject obj in this.MainManager.playerObjs)
            {
                if (null == obj)
                {
                    continue;
                }

                // The isTarget filter applies only to Player2 and BigPlayer. An entry with neither
                // component is always a candidate.
                if (obj.GetComponent<Player2>())
                {
                    if (!obj.GetComponent<Player2>().isTarget)
                    {
                        continue;
                    }
                }
                else if (obj.GetComponent<BigPlayer>())
                {
                    if (!obj.GetComponent<BigPlayer>().isTarget)
                    {
                        continue;
                    }
                }
                tmpDistance = Vector3.Distance(obj.transform.position, nowObj.transform.position);

                if (distance == 0 || distance > tmpDistance)
                {
                    distance = tmpDistance;
                    target = obj;
                }
            }
        }
        catch (MissingReferenceException)
        {
            // A destroyed unit was touched. The list is rebuilt and the search retried.
            MainManager.ReSearchTag();
            return serchTag(nowObj);
        }

        // Null when the list is empty or every entry was skipped. Update then stops the unit.
        return target;
    }

    //毎フレーム接触判定
    void OnCollisionStay2D(Collision2D col)
    {
        // Melee for every type except staff: three parallel 0.6-long lines, hitRange apart, cast
        // from 0.2 below centre in the facing direction must meet a unit on layerMask.
        if ("Player" == col.gameObject.tag && charType != 2)
        {
            // Staff units never melee, and other units strike at most once per delay seconds of
            // contact.
            if (hitNow || delay > delayCount)
            {
                return;
            }
            // Touching is not enough: the player unit must also lie in front of the facing side,
            // so an enemy touched from behind does not strike.
            bool searchFlg = false;
            if (moveDir == (int)MoveDir.TOP)
            {
                // With an unrotated transform, facing up casts from y−0.2 to y+0.4 at x−0.1, x and
                // x+0.1. Any one line meeting layerMask counts as a hit.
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

            if (!searchFlg)
            {
                return;
            }

            hitNow = true;
            if (col.gameObject.GetComponent<Player2>())
            {
                col.gameObject.GetComponent<Player2>().hit(gameObject);
            }
            else
            {
                // Any Player-tagged unit without a Player2 component is treated as a BigPlayer
                // here.
                col.gameObject.GetComponent<BigPlayer>().hit(gameObject);
            }
            hitNow = false;
            // Resets the cooldown, so continued contact strikes again only after delay seconds.
            delayCount = 0;
        }
    }

    public void hit(GameObject player)
    {
        // A unit already dying takes no more hits, so its exPoint is paid once.
        if (isDead)
        {
            return;
        }

        int playerDir = 0;
        int playerAtk = 0;
        int playerCharType = 0;
        // A destroyed caster arrives here as null, and then no damage is taken.
        if (null == player)
        {
            return;
        }
        else if (player.GetComponent<Player2>())
        {
            playerDir = player.GetComponent<Player2>().moveDir;
            playerAtk = player.GetComponent<Player2>().atk;
            playerCharType = player.GetComponent<Player2>().charType;
        }
        else if (player.GetComponent<BigPlayer>())
        {
            playerDir = player.GetComponent<BigPlayer>().moveDir;
            playerAtk = player.GetComponent<BigPlayer>().atk;
            playerCharType = player.GetComponent<BigPlayer>().charType;
        }
        else
        {
            // A caller that is neither Player2 nor BigPlayer deals no damage and causes no
            // knockback.
            return;
        }

        // Stops the unit and pauses steering in Update for 0.2 s, whether or not knockback
        // happens.
        rb.velocity = Vector2.zero;
        knockBackTime = 0.2f;

        // About 1 in knockBack hits push the unit 0.3 along the attacker's facing; after 0.05 s
        // it turns back toward the attacker.
        int rand = (int)Random.Range(0f, knockBack);
        if (rand == 0)
        {
            if (playerDir == (int)MoveDir.TOP)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + knockBackRange, 0);
                StartCoroutine(HitMoveDir(0, -1));
            }
            else if (playerDir == (int)MoveDir.RIGHT)
            {
                transform.position = new Vector3(transform.position.x + knockBackRange, transform.position.y, 0);
                StartCoroutine(HitMoveDir(-1, 0));
            }
            else if (playerDir == (int)MoveDir.BUTTOM)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - knockBackRange, 0);
                StartCoroutine(HitMoveDir(0, 1));
            }
            else if (playerDir == (int)MoveDir.LEFT)
            {
                transform.position = new Vector3(transform.position.x - knockBackRange, transform.position.y, 0);
                StartCoroutine(HitMoveDir(1, 0));
            }
        }

        // Damage is atk×(1 − def/100), at least 1, ×1.2 for the type edge.
        float damage = playerAtk - ((float)playerAtk * def / 100f);
        if (damage < 1)
        {
            damage = 1;
        }
        //属性相性レート
        if (charType == (int)CharType.ATK)
        {
            if (playerCharType == (int)CharType.MAA)
            {
                damage = damage * 1.2f;
            }
        }
        else if (charType == (int)CharType.VIT)
        {
            if (playerCharType == (int)CharType.ATK)
            {
                damage = damage * 1.2f;
            }
        }
        else if (charType == (int)CharType.MAA)
        {
            if (playerCharType == (int)CharType.VIT)
            {
                damage = damage * 1.2f;
            }
        }

        // Attacker types 1 and 3 play the KICK sound; every other attacker type plays SWORD.
        if (playerCharType == 1 || playerCharType == 3)
        {
            BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.KICK);
        }
        else
        {
            BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.SWORD);
        }
        // The cast truncates the damage: 48.9 removes 48 life, and the minimum of 1 × 1.2 still
        // removes 1.
        life = life - (int)damage;
        // The damage effect plays at most once per 0.4 s.
        if (deltaTime > 0.4f)
        {
            deltaTime = 0f;
            commonEffect.BattleDamege(gameObject);
        }

        if (life > 0)
        {
            return;
        }

        // Set before the rewards, so a second hit arriving before Destory runs returns at the top
        // of hit.
        this.isDead = true;
        //操作中のキャラが倒した場合は経験値が入る
        if (null != player.GetComponent<Player2>() && player.GetComponent<Player2>().isControl)
        {
            player.GetComponent<Player2>().getExPoint = player.GetComponent<Player2>().getExPoint + exPoint;
        }

        // Turning off the physics body stops further contacts, so the body stays in place while
        // the Dead animation plays.
        GetComponent<Rigidbody2D>().simulated = false;
        this.animator.SetBool("WorkUp", false);
        this.animator.SetBool("WorkRight", false);
        this.animator.SetBool("WorkLeft", false);
        this.animator.SetBool("WorkDown", false);
        this.animator.SetBool("Dead", true);
        // The object lingers for 0.6 s so the Dead animation can show, while Update returns early
        // at isDead.
        Invoke("Destory", 0.6f);

        // Untagging happens before deadLeader, so the FindGameObjectsWithTag search there skips
        // the dying leader. FireBall's tag check also stops striking it.
        tag = "Untagged";
        // An enemy leader's death outside training shows the dialog and weakens the enemies.
        if (MainManager.StageNo != 0 && readerFlg == 1)
        {
            MainManager.ShowEnemyReaderDeadDialog();
            deadLeader();
        }
    }

    /// <summary>
    /// 自身の消滅処理
    /// </summary>
    void Destory()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// ノックバック後に向きを変更
    /// </summary>
    IEnumerator HitMoveDir(int x, int y)
    {
        // The turn back toward the attacker happens 0.05 s after the knockback jump.
        yield return new WaitForSeconds(.05f);
        EnemyDir(x, y);
        yield return null;
    }

    /// <summary>
    /// リーダーが倒されたときに他の敵の攻撃力と防御力を下げる
    /// </summary>
    void deadLeader()
    {
        SoundManager.Instance.PlayKillBossPlayerSE();
        // Only units still tagged "Enemy" are weakened, which excludes units already dying.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (null != enemies[i].GetComponent<Enemy>())
            {
                Enemy enemy = enemies[i].GetComponent<Enemy>();
                // Integer division removes a third, rounded down. atk 10 becomes 10 − 3 = 7, and
                // any value below 3 is unchanged. Each leader death applies the cut again.
                enemy.atk = enemy.atk - (enemy.atk / 3);
                enemy.def = enemy.def - (enemy.def / 3);
            }
            else if (null != enemies[i].GetComponent<BigEnemy>())
            {
                BigEnemy bigEnemy = enemies[i].GetComponent<BigEnemy>();
                bigEnemy.atk = bigEnemy.atk - (bigEnemy.atk / 3);
                bigEnemy.def = bigEnemy.def - (bigEnemy.def / 3);
            }
        }
    }
}
