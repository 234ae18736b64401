/*
 * Runs a boss enemy that stays idle until the left mouse button is first held. From then on it
 * chases the nearest targetable Player-tagged object, regains life over time and fires fireballs
 * when in range, while a coroutine spawns waves of minions with randomly picked stats. Other
 * objects damage it by calling hit; it damages players from OnCollisionStay2D only when linecasts
 * in its facing direction reach them. The facing direction is set by EnemyDir and read by both the
 * fireball sort order and those linecasts. On death it disables physics, plays the Dead animation,
 * untags itself and is destroyed 0.6 s later; if it is a leader, it also weakens Enemy-tagged
 * units.
 */
using UnityEngine;
using System.Collections;


public class BossEnemy : MonoBehaviour {
	
	/// <summary>
	/// Stays false until the left mouse button is first held; Update does nothing else until then,
	/// and the switch to true is also what starts minion spawning exactly once.
	/// </summary>
	bool move;

	/// <summary>
	/// Applied once per knockback, along the attacker's facing; e.g. an attacker facing TOP moves
	/// the boss from y 1.0 to 1.2.
	/// </summary>
	float knockBackRange = 0.2f; // ノックバック用のキャラを移動させる幅

	Rigidbody2D rb;
	Animator animator;
	/// <summary>
	/// Start overwrites this with life, so 30 only matters before Start; it is the HP bar's
	/// denominator and the regeneration cap.
	/// </summary>
	float maxLife = 30; // 体力の最大値
	
	/// <summary>
	/// A float, but hit always subtracts a truncated integer amount.
	/// </summary>
	public float life = 5; //体力
	public int atk = 1; //攻撃力
	public int def = 1; //防御力
	public float speed = 1; //移動速度
	public float delay = 0.5f; //攻撃後のディレイ
	public float magicDelay = 0.5f; //魔法攻撃後のディレイ
	public int charType = 1; // キャラのタイプ
	public int exPoint = 1; // キャラを倒したときにもらえるEX
	/// <summary>
	/// Seconds between minion waves; spawning never starts when this is zero or less.
	/// </summary>
	public float bornCount = 3;
	public int recoveryPoint = 1;
	public float atkRange = 3;
	public float homing = 1;
	public int knockBack = 2;
	/// <summary>
	/// Gives a first regeneration after 3 s; Update then resets it to 2 s each time it fires.
	/// </summary>
	private float recoveryCount = 3; // 体力を回復する間隔

	/// <summary>
	/// Set to 0.2 by hit and reduced every active frame; while positive, Update skips movement and
	/// fireballs but the other timers keep running.
	/// </summary>
	float knockBackTime;
	/// <summary>
	/// Holds a MoveDir value cast to int and is written only by EnemyDir.
	/// </summary>
	public int moveDir=0;
	GameObject targetObject;
	public bool isTarget;
	public LayerMask layerMask;
	/// <summary>
	/// Is true only while a player's hit call runs, and OnCollisionStay2D returns early while it is
	/// set.
	/// </summary>
	bool hitNow;
	public GameObject hpGage;
	public GameObject hpGageGreen;
	 /// <summary>
	 /// Sideways offsets of the extra contact linecasts; each one is cast on both sides of the
	 /// centre line.
	 /// </summary>
	 float hitRange = 0.2f;
	float hitRange2 = 0.4f;

	//自分のマジック用
	public GameObject fireBallPrefab = null;
	/// <summary>
	/// When 1 and the stage is not 0, this boss's death shows the leader dialog and calls
	/// deadLeader.
	/// </summary>
	public int readerFlg = 0; // リーダーは１
	/// <summary>
	/// Seconds since the last contact attack, compared with delay and reset to 0 after each one.
	/// </summary>
	float delayCount;
	/// <summary>
	/// Seconds since the last fireball, compared with magicDelay and reset to 0 after each cast.
	/// </summary>
	float magicDelayCount;
	public GameObject MainManagerObj; //メインマネージャー
	public Transform SpritesTransform; // 親オブジェクトたち
	public GameObject enemyMemberPrefab;
	public GameObject enemyBigMemberPrefab;
	/// <summary>
	/// Seconds since the last red damage flash; hit flashes only after 0.4 s have passed, so fast
	/// hits do not stack tweens.
	/// </summary>
	private float deltaTime;
	CommonEffect commonEffect;
	private GameObject BattleSEManager; //SEを管理するオブジェクト
	private MainManager MainManager;

	/**
	 * 初期化
	 */
	void Start () {
		// Replaces any inspector value: with delay 0.5, fireballs come at most every 1.5 s.
		magicDelay = delay*3;
		animator = GetComponent<Animator>();
		rb = GetComponent<Rigidbody2D> ();
		// Makes the HP bar start full whatever life was set to in the inspector.
		maxLife = life;
		hpGage.SetActive (true);
		// Update reads MainManager every frame, so the scene needs an object tagged MainManager,
		// plus objects named Sprites and BattleSEManager.
		MainManagerObj = GameObject.FindGameObjectWithTag ("MainManager");
		MainManager = MainManagerObj.GetComponent<MainManager> ();
		SpritesTransform = GameObject.Find ("Sprites").transform;
		BattleSEManager = GameObject.Find ("BattleSEManager");
		commonEffect = new CommonEffect ();
	}
	
	/**
	 * アップデート
	 */
	void Update () {
		// After game clear, the boss stops moving and skips all logic, timers included.
		if (MainManager.isGameClear) {
			rb.velocity = new Vector2 (0,0);
			return;
		}
		// Runs before the move check, so the damage flash is already available on the first hit.
		deltaTime += Time.deltaTime;
		// HPを見た目に反映させる
		if (null != hpGageGreen) {
			// E.g. life 12 of 30 scales the green bar to 0.4 wide; the clamp keeps negative life
			// from flipping it.
			float hpPar = (life / maxLife);
			if (hpPar <= 0) {
				hpPar = 0;
			}
			hpGageGreen.transform.localScale = new Vector3(hpPar, 1, 1);
		}
		// While the button is held, the coroutine can start only on the frame where move is still
		// false, because move is set right after.
		if (Input.GetMouseButton(0)) {
			if (!move && bornCount > 0) {
				StartCoroutine(MakeOwnTeamByEnemy());
			}
			move = true;
		}
		// Once life is gone, the boss waits for Destory without acting or regenerating.
		if (move && life > 0) {
			// Is set every active frame, so the boss is always targetable once it starts moving.
			isTarget = true; // 敵は常に探知される
			delayCount = delayCount + Time.deltaTime;
			magicDelayCount = magicDelayCount + Time.deltaTime;
			knockBackTime = knockBackTime - Time.deltaTime;
			recoveryCount = (recoveryCount - Time.deltaTime);
			// Regeneration: recoveryPoint is added every 2 s, but only while life is below
			// maxLife.
			if (recoveryCount <= 0) {
				recoveryCount = 2;
				if (life < maxLife) {
					life = life + recoveryPoint;
				}
			}
			// ノックバック時はキャラを動かさない
			if (knockBackTime > 0) {
				return;
			}
			float newX = 0;
			float newY = 0;
			// Takes the nearest Player-tagged object that serchTag accepts, or null, which stops
			// the boss.
			targetObject = serchTag(gameObject, "Player"); //ターゲットキャラ
			if (null == targetObject) {
				rb.velocity = new Vector2 (0, 0);
			} else {
				Vector3 target2 = targetObject.transform.position;
				float distanceX = target2.x - transform.position.x;
				float distanceY = target2.y - transform.position.y;
				// The angle goes to degrees and back to radians, so the velocity is speed times
				// the unit vector toward the target; e.g. a target straight above gives (0,
				// speed).
				float angle = Mathf.Atan2(distanceY, distanceX);
				float angleDeg = angle*Mathf.Rad2Deg;
				newX=Mathf.Cos(Mathf.PI/180*angleDeg)*speed;
				newY=Mathf.Sin(Mathf.PI/180*angleDeg)*speed;
				rb.velocity=new Vector2(newX,newY);
				// Updates the walk animation and moveDir every frame from the chase velocity.
				EnemyDir(newX, newY);
			}
			// Fires only while the target is within atkRange and the fireball cooldown has run
			// out.
			if (null != targetObject && Vector3.Distance(transform.position, targetObject.transform.position) < atkRange) {
				if (magicDelay < magicDelayCount) {
					GameObject mySkill1 = Instantiate(fireBallPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
					// Aims 0.2 below a Player2 target and 0.4 below any other target.
					if (null != targetObject.GetComponent<Player2>()) {
						mySkill1.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y-(0.2f), targetObject.transform.position.z);
					} else {
						mySkill1.GetComponent<FireBall>().tagetPoint = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y-(0.4f), targetObject.transform.position.z);
					}
					// The fireball receives homing strength, target and owner; how it uses them is
					// up to FireBall.
					mySkill1.GetComponent<FireBall>().homing = homing;
					mySkill1.GetComponent<FireBall>().targetObject = targetObject;
					mySkill1.GetComponent<FireBall>().parentGameObject = gameObject;
					// The boss's fireballs are scaled up threefold.
					mySkill1.transform.localScale = new Vector3(3, 3, 3);
					
					// 角度計算
					float distanceX2 = targetObject.transform.position.x - transform.position.x;
					float distanceY2 = targetObject.transform.position.y - transform.position.y;
					float angle2 = Mathf.Atan2(distanceY2, distanceX2);
					float angleDeg2 = angle2 * Mathf.Rad2Deg;
					newX = Mathf.Cos(Mathf.PI / 180 * angleDeg2) * speed;
					newY = Mathf.Sin(Mathf.PI / 180 * angleDeg2) * speed;
					EnemyDir(newX, newY);
					// When facing up, sorting order 15 is used so the fireball draws as passing
					// behind the character.
					if (moveDir == (int)MoveDir.TOP) { // 上向きなら、キャラの後ろに入るアニメ
						mySkill1.GetComponent<SpriteRenderer>().sortingOrder = 15;
					}
					magicDelayCount = 0;	
				}
			}
		}
	}
	
	/**
	 * キャラの向きを変えるメソッド
	 */
	void EnemyDir(float newX, float newY) {
		// A dead boss keeps its Dead animation, so facing changes are ignored.
		if (life <= 0) {
			return;
		}
		// The dominant axis picks one of four walk bools and moveDir; e.g. (0.3, -0.8) gives Down.
		// Exact diagonals or (0, 0) match no branch and keep the previous facing.
		if(newX>0  &&  Mathf.Abs(newX) > Mathf.Abs(newY)){
			animator.SetBool("WorkUp",false);
			animator.SetBool("WorkRight",true);
			animator.SetBool("WorkLeft",false);
			animator.SetBool("WorkDown",false);
			moveDir =(int)MoveDir.RIGHT;
		}
		if(newX<0  &&  Mathf.Abs(newX) > Mathf.Abs(newY)){
			animator.SetBool("WorkUp",false);
			animator.SetBool("WorkRight",false);
			animator.SetBool("WorkLeft",true);
			animator.SetBool("WorkDown",false);
			moveDir =(int)MoveDir.LEFT;
		}
		if(newY>0  &&  Mathf.Abs(newX) < Mathf.Abs(newY)){
			animator.SetBool("WorkUp",true);
			animator.SetBool("WorkRight",false);
			animator.SetBool("WorkLeft",false);
			animator.SetBool("WorkDown",false);
			moveDir =(int)MoveDir.TOP;
		}
		if(newY<0  &&  Mathf.Abs(newX) < Mathf.Abs(newY)){
			animator.SetBool("WorkUp",false);
			animator.SetBool("WorkRight",false);
			animator.SetBool("WorkLeft",false);
			animator.SetBool("WorkDown",true);
			moveDir =(int)MoveDir.BUTTOM;
		}
	}
	
	/**
	 * NOWから指定のタグを探す
	 */
	GameObject serchTag(GameObject nowObj, string tagName){
		// A nowDis of 0 means nothing has been chosen yet; the loop keeps the closest object
		// found.
		float tmpDis = 0;
		float nowDis = 0;
		GameObject targetObj = null;
		
		//タグ指定されたものを配列に格納
		GameObject[] taggedObj = GameObject.FindGameObjectsWithTag(tagName);
		// Player2 and BigPlayer objects with isTarget false are skipped, while tagged objects with
		// neither component are still considered; the result is null when none qualify.
		foreach(GameObject obj in taggedObj){
			if (obj.GetComponent<Player2>()) {
				if (!obj.GetComponent<Player2>().isTarget) { //ターゲットにされていなければ
					continue;
				}
			} else if (obj.GetComponent<BigPlayer>()) {
				if (!obj.GetComponent<BigPlayer>().isTarget) { //ターゲットにされていなければ
					continue;
				}
			}
			tmpDis = Vector3.Distance(obj.transform.position, nowObj.transform.position);
			if(nowDis == 0 || nowDis > tmpDis){
				nowDis = tmpDis;
				targetObj = obj;
			} 
		}
		return targetObj;
	}
	/**
	 *  衝突時の判定
	 */
	public void hit(GameObject player) {
		// Called by an attacker: it applies possible knockback, type-scaled damage, sound and
		// flash, and then the death handling.
		int enemyMoveDir = 0;
		int enemyAtk = 0;
		int enemyType = 0;
		if (null == player) {
			return;
		}
		// Attacker stats come from Player2 or BigPlayer; any other object is ignored and deals no
		// damage.
		if (player.GetComponent<Player2>()) {
			enemyMoveDir = player.GetComponent<Player2>().moveDir;
			enemyAtk = player.GetComponent<Player2>().atk;
			enemyType = player.GetComponent<Player2>().charType;
		} else if (player.GetComponent<BigPlayer>()) {
			enemyMoveDir = player.GetComponent<BigPlayer>().moveDir;
			enemyAtk = player.GetComponent<BigPlayer>().atk;
			enemyType = player.GetComponent<BigPlayer>().charType;
		} else {
			return;
		}
		// The float range is truncated, so knockback happens on roughly 1 hit in knockBack; e.g. 2
		// gives about half, while 0 or 1 makes it nearly every hit.
		int knockBackChk = (int)Random.Range(0f, knockBack); // ノックバックするかどうか
		if (knockBackChk == 0) {
			rb.velocity = new Vector2 (0, 0);
			knockBackTime = 0.2f;
			// The boss is pushed along the attacker's facing, then turned back toward the attacker
			// 0.05 s later by HitMoveDir.
			if (enemyMoveDir == (int)MoveDir.TOP) {
				transform.position = new Vector3 (transform.position.x, transform.position.y+ knockBackRange, 0);
				StartCoroutine(HitMoveDir(0, -1));
			} else if (enemyMoveDir == (int)MoveDir.RIGHT) { 
				transform.position = new Vector3 (transform.position.x + knockBackRange, transform.position.y, 0);
				StartCoroutine(HitMoveDir(-1, 0));
			} else if (enemyMoveDir == (int)MoveDir.BUTTOM) { 
				transform.position = new Vector3 (transform.position.x, transform.position.y- knockBackRange, 0);
				StartCoroutine(HitMoveDir(0, 1));
			} else if (enemyMoveDir == (int)MoveDir.LEFT) {  
				transform.position = new Vector3 (transform.position.x - knockBackRange, transform.position.y, 0);
				StartCoroutine(HitMoveDir(1, 0));
			}
		}
		// Integer arithmetic: atk 300 and def 50 give 300 - 150 = 150; atk 10 and def 1 give 10 -
		// 0 = 10. The result is never below 1.
		float damege = enemyAtk - (enemyAtk*def/ 100);
		if (damege < 1) {
			damege = 1;
		}
		// 能力値によって倍率をつける
		if (charType == 1) { // 敵のタイプが剣なら
			if (enemyType == 3) { // 倒す側が槍のときは１．２倍で落とされる
				damege = damege * 1.2f;
			}
		} else if (charType == 2) { // 敵のタイプが銃なら
			if (enemyType == 1) { // 倒す側が剣のときは１．２倍で落とされる
				damege = damege * 1.2f;
			}
		}  else if (charType == 3) { // 敵のタイプが槍なら
			if (enemyType == 2) { // 倒す側が銃のときは１．２倍で落とされる
				damege = damege * 1.2f;
			}
		}
		// Attacker types 1 and 3 play KICK; every other type plays SWORD.
		if (enemyType == 1 || enemyType == 3) {
			BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.KICK);
		} else {
			BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.SWORD);
		}
		// Truncation drops fractions: 150 * 1.2 = 180, but 1 * 1.2 removes only 1.
		life = life - (int)damege;
		// 攻撃を受けた見た目
		if (deltaTime > 0.4f) {
			deltaTime = 0;
			commonEffect.BattleDamege(gameObject);
		}
		// Death handling runs whenever life ends at 0 or below after this hit.
		if (life <= 0) {
			if (null != player.GetComponent<Player2>()) {
				// Only a Player2 under control gains exPoint; BigPlayer kills and uncontrolled
				// kills give none.
				if (player.GetComponent<Player2>().isControl) { //操作中の人が倒した場合はEX値が入る
					player.GetComponent<Player2>().getExPoint = player.GetComponent<Player2>().getExPoint + exPoint;
				}
			}
			// Stopping the physics simulation keeps the falling body from being pushed or rotated
			// during the death animation.
			GetComponent<Rigidbody2D>().simulated = false; // へんな角度で倒れないようにする
			animator.SetBool("WorkUp",false);
			animator.SetBool("WorkRight",false);
			animator.SetBool("WorkLeft",false);
			animator.SetBool("WorkDown",false);
			animator.SetBool("Dead",true);
			// Invoke looks up the method by name, so renaming Destory breaks the delayed removal.
			Invoke("Destory", 0.6f);  //0.6f経ったらDestoryメソッドを呼んで欲しいという意味
			// Untagging keeps FindGameObjectsWithTag searches, such as target scans, from
			// returning the dying boss.
			this.tag = "Untagged";
			// Stage 0 skips both the leader dialog and the debuff.
			if (MainManager.StageNo != 0 && readerFlg == 1) { // チュートリアルはリーダーを倒してもメッセージを発信しない
				MainManager.ShowEnemyReaderDeadDialog();
				deadLeader(); //相手のリーダーが倒されたら他のメンバーの攻撃力ダウン
			}
		}
	}
	/// <summary>
	/// Target of the delayed Invoke from hit.
	/// </summary>
	private void Destory () {
		Destroy(gameObject); // このスクリプトがアタッチされたGameObjectを削除
	}
	/**
	 * ノックバック後の向き調整
	 */
	private IEnumerator HitMoveDir(int x, int y) {
		// The short wait lets the knockback shift land first; the unit vector then turns the boss
		// back toward the attacker.
		yield return new WaitForSeconds (0.05f);
		EnemyDir (x, y);
		yield return null;
	}
	
	/// <summary>
	/// Runs every physics step while touching something; only Player-tagged contacts can take
	/// damage, once per delay seconds.
	/// </summary>
	void OnCollisionStay2D(Collision2D col){
		if (col.gameObject.tag == "Player") {
			// A contact attack waits until delayCount reaches delay.
			if (hitNow || delay > delayCount) {
				return;
			}
			// Five parallel 2-unit linecasts start 0.4 below the centre in the facing direction,
			// offset sideways by 0, ±hitRange and ±hitRange2; any hit on layerMask counts as
			// facing the player.
			bool next = false;
			if (moveDir == (int)MoveDir.TOP) {
				next =
					Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0),
					                   transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 + transform.right * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 - transform.right * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 + transform.right * hitRange2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 - transform.right * hitRange2, layerMask);
			} else     if (moveDir == (int)MoveDir.RIGHT) {
				next =
					Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0),
					                   transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 + transform.up * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 - transform.up * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 + transform.up * hitRange2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 - transform.up * hitRange2, layerMask);
			} else if (moveDir == (int)MoveDir.BUTTOM) {
				next =
					Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0),
					                   transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 + transform.right * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 - transform.right * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 + transform.right * hitRange2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 - transform.right * hitRange2, layerMask);
			} else if (moveDir == (int)MoveDir.LEFT) {
				next =
					Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0),
					                   transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 + transform.up * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 - transform.up * hitRange, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 + transform.up * hitRange2, layerMask)
						|| Physics2D.Linecast(transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange2,
						                      transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 - transform.up * hitRange2, layerMask);
			}
			// When the player is not in front, nothing happens and the cooldown is kept.
			if (!next) {
				return;
			}
			hitNow = true;
			// Any Player-tagged object without Player2 is treated as a BigPlayer.
			if (col.gameObject.GetComponent<Player2>()) {
				col.gameObject.GetComponent<Player2>().hit(gameObject);
			} else {
				col.gameObject.GetComponent<BigPlayer>().hit(gameObject);
			}
			hitNow = false;
			// Restarts the contact cooldown only after an attack that landed.
			delayCount=0;
		}
	}
	//あたり判定 当たり判定を取りたいもの2つの内ひとつにIs Triggerを付ける
	void OnTriggerEnter2D(Collider2D col) {
	}
	/**
	 * 敵の仲間を召喚する
	 */
	IEnumerator MakeOwnTeamByEnemy(){
		// Loops until the object is destroyed; each wave waits bornCount seconds first, so the
		// first minions appear bornCount seconds after the first click.
		while(true){
		    yield return new WaitForSeconds(bornCount);
			float xEm = 0.0f;
			float yEm = 0.0f;
			// These locals shadow the boss's own fields. speed, delay, atkRange and homing are
			// stored ten times larger and divided here; e.g. speed 30 becomes 3.
			PlayerParamModel stageEnemyData = GetStageEnemyData();
			int charType = stageEnemyData.charType;
			int num = stageEnemyData.num;
			float life = stageEnemyData.life;
			float atk = stageEnemyData.atk;
			float def = stageEnemyData.def;
			float speed = stageEnemyData.speed / 10;
			float delay = stageEnemyData.delay / 10;
			float recoveryPoint = stageEnemyData.recoveryPoint;
			float atkRange = stageEnemyData.atkRange / 10;
			float homing = stageEnemyData.homing / 10;
			int exp = stageEnemyData.exp;
			int readerFlg = stageEnemyData.readerFlg;
			int knockBack = stageEnemyData.knockBack;
			
			// Minions take fixed points at (±7 or ±8, ±8); with num above 8, extra minions reuse
			// the i == 7 point.
			for (int i = 0; i < num; i ++) {
				if (i == 0) {
					xEm = 7.0f;
					yEm = 8.0f;
				} else if (i == 1) {
					xEm = 8.0f;
					yEm = 8.0f;
				} else if (i == 2) {
					xEm = -7.0f;
					yEm = 8.0f;
				} else if (i == 3) {
					xEm = -8.0f;
					yEm = 8.0f;
				} else if (i == 4) {
					xEm = -7.0f;
					yEm = -8.0f;
				} else if (i == 5) {
					xEm = -8.0f;
					yEm = -8.0f;
				} else if (i == 6) {
					xEm = 7.0f;
					yEm = -8.0f;
				} else if (i == 7) {
					xEm = 8.0f;
					yEm = -8.0f;
				}
				GameObject player;
				// Type 3 presets spawn the big prefab; all others spawn the normal member prefab.
				if (stageEnemyData.charType != 3) {
					// 仲間作る
					player = Instantiate(enemyMemberPrefab, new Vector3(xEm, yEm, 0), Quaternion.identity);
					// With worldPositionStays false, the spawn coordinates become local to the
					// Sprites parent.
					player.transform.SetParent(SpritesTransform, false);
					Enemy enemy = player.GetComponent<Enemy>();
					// Normal minions get double the preset life; e.g. 4000 becomes 8000.
					enemy.life = life + life;
					enemy.atk = (int)atk;
					enemy.def = (int)def;
					enemy.speed = speed;
					enemy.delay = delay;
					enemy.recoveryPoint = (int)recoveryPoint;
					enemy.atkRange = atkRange;
					enemy.charType = charType;
					enemy.homing = homing;
					enemy.exPoint = exp;
					enemy.readerFlg = readerFlg;
					enemy.knockBack = knockBack;
					// Set so the minion acts at once, without a click of its own.
					enemy.move = true;
				} else {
					// 仲間作る
					player = Instantiate(enemyBigMemberPrefab, new Vector3(xEm, yEm, 0), Quaternion.identity);
					player.transform.SetParent(SpritesTransform, false);
					BigEnemy bigEnemy = player.GetComponent<BigEnemy>();
					bigEnemy.life = life;
					bigEnemy.atk = (int)atk;
					bigEnemy.def = (int)def;
					bigEnemy.speed = speed;
					bigEnemy.delay = delay;
					bigEnemy.recoveryPoint = (int)recoveryPoint;
					bigEnemy.charType = charType;
					bigEnemy.homing = homing;
					// Zero here leaves these minions without minion spawning of their own.
					bigEnemy.bornCount = 0;
					bigEnemy.exPoint = exp;
					bigEnemy.knockBack = knockBack;
					bigEnemy.move = true;
				}
				// A copy of the controller loaded from Resources/Animation/<name> is used, so each
				// minion's animator is separate.
				player.GetComponent<Animator>().runtimeAnimatorController =
					(RuntimeAnimatorController)Instantiate(Resources.Load("Animation/" + stageEnemyData.animator));
			}
		}
	}
	
	/// <summary>
	/// Picks a preset with a random integer; each preset sets eight minions of one type.
	/// </summary>
	private PlayerParamModel GetStageEnemyData() {
		int randam = Random.Range (0, 7);
		PlayerParamModel playerData = new PlayerParamModel (); 
		// Presets come in pairs that differ only in animator: 0/1 are type 3, 2/3 are type 1, and
		// 4/5 are type 2 with lower life, range 40 and homing 20.
		if (randam == 0) {
			playerData.charType = 3;
			playerData.num = 8;
			playerData.life = 5000;
			playerData.atk = 300;
			playerData.def = 50;
			playerData.speed = 30;
			playerData.delay = 5;
			playerData.recoveryPoint = 100;
			playerData.atkRange = 10;
			playerData.readerFlg = 0;
			playerData.homing = 1;
			playerData.exp = 1000;
			playerData.animator ="DarkKnight";
			playerData.bornCount = 0;
			playerData.knockBack = 5;
		} else if (randam == 1) {
			playerData.charType = 3;
			playerData.num = 8;
			playerData.life = 5000;
			playerData.atk = 300;
			playerData.def = 50;
			playerData.speed = 30;
			playerData.delay = 5;
			playerData.recoveryPoint = 100;
			playerData.atkRange = 10;
			playerData.readerFlg = 0;
			playerData.homing = 1;
			playerData.exp = 1000;
			playerData.animator ="Orga";
			playerData.bornCount = 0;
			playerData.knockBack = 5;
		} else if (randam == 2) {
			playerData.charType = 1;
			playerData.num = 8;
			playerData.life = 4000;
			playerData.atk = 260;
			playerData.def = 50;
			playerData.speed = 35;
			playerData.delay = 5;
			playerData.recoveryPoint = 100;
			playerData.atkRange = 10;
			playerData.readerFlg = 0;
			playerData.homing = 1;
			playerData.exp = 1000;
			playerData.animator ="Enemy11";
			playerData.bornCount = 0;
			playerData.knockBack = 3;
		} else if (randam == 3) {
			playerData.charType = 1;
			playerData.num = 8;
			playerData.life = 4000;
			playerData.atk = 260;
			playerData.def = 50;
			playerData.speed = 35;
			playerData.delay = 5;
			playerData.recoveryPoint = 100;
			playerData.atkRange = 10;
			playerData.readerFlg = 0;
			playerData.homing = 1;
			playerData.exp = 1000;
			playerData.animator ="Enemy8";
			playerData.bornCount = 0;
			playerData.knockBack = 3;
		} else if (randam == 4) {
			playerData.charType = 2;
			playerData.num = 8;
			playerData.life =2000;
			playerData.atk = 360;
			playerData.def = 50;
			playerData.speed = 25;
			playerData.delay = 5;
			playerData.recoveryPoint = 100;
			playerData.atkRange = 40;
			playerData.readerFlg = 0;
			playerData.homing = 20;
			playerData.exp = 1000;
			playerData.animator ="EnemyM5";
			playerData.bornCount = 0;
			playerData.knockBack = 3;
		} else if (randam == 5) {
			playerData.charType = 2;
			playerData.num = 8;
			playerData.life =2000;
			playerData.atk = 360;
			playerData.def = 50;
			playerData.speed = 25;
			playerData.delay = 5;
			playerData.recoveryPoint = 100;
			playerData.atkRange = 40;
			playerData.readerFlg = 0;
			playerData.homing = 20;
			playerData.exp = 1000;
			playerData.animator ="EnemyM4";
			playerData.bornCount = 0;
			playerData.knockBack = 3;
		}
		return playerData;
	}
	/**
	 * リーダーが倒されたときに相手の攻撃力と防御力を下げる
	 */
	private void deadLeader() {
		// 倒す時のSEを鳴らす
		SoundManager.Instance.PlayKillBossPlayerSE();
		// Each Enemy or BigEnemy loses a third of atk and def by integer division; e.g. atk 300
		// drops to 200, while atk 2 stays 2.
		GameObject[] taggedObj = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < taggedObj.Length; i++) {
			if(null != taggedObj[i].GetComponent<Enemy>()) {
				Enemy enemy = taggedObj[i].GetComponent<Enemy>();
				enemy.atk = enemy.atk - (enemy.atk / 3);
				enemy.def = enemy.def - (enemy.def / 3);
			} else if(null != taggedObj[i].GetComponent<BigEnemy>()) {
				BigEnemy bigEnemy = taggedObj[i].GetComponent<BigEnemy>();
				bigEnemy.atk = bigEnemy.atk - (bigEnemy.atk / 3);
				bigEnemy.def = bigEnemy.def - (bigEnemy.def / 3);
			}
		}
	}
}
