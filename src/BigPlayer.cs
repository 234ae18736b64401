/*
 * Drives one large allied unit that starts as an egg, hatches after a countdown, then chases the
 * nearest targetable enemy, trades blows with it, regenerates and finally dies. Start picks the
 * egg sprites and sets the egg-sized scale and collider. While MainManager.isPlay holds, Update
 * counts down the hatch, then ticks the regen, knock-back and attack timers and steers toward the
 * target chosen by serchTag. OnCollisionStay2D casts lines in the facing direction before calling
 * the enemy's hit. The enemy's attacks arrive through hit, which applies knock-back and damage
 * and, on death, decrements MainManager.teamPlayerNumMap and schedules Destory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BigPlayer : MonoBehaviour {

	private GameObject MainManagerObj;
	private MainManager MainManager;

	/// <summary>
	/// Chooses the egg sprite set in Start and is matched against the teamPlayerNumMap keys when
	/// this unit dies.
	/// </summary>
	public string animatorName;
	/// <summary>
	/// Holds a MoveDir value cast to int, written by PlayerDir. OnCollisionStay2D uses it to pick
	/// the direction of its hit lines.
	/// </summary>
	public int moveDir;
	public int atk = 1;
	/// <summary>
	/// Acts as a percentage cut in hit. In integer arithmetic, eAtk 10 with def 25 gives 10 -
	/// 250/100 = 10 - 2 = 8.
	/// </summary>
	public int def = 1;
	public float speed = 1f;
	/// <summary>
	/// Start copies life into maxLife, so the starting life is also the regeneration cap.
	/// </summary>
	public float life = 5f;
	public float maxLife = 30f;
	/// <summary>
	/// The minimum number of seconds between attacks, compared against delayCount.
	/// </summary>
	public float delay = 0.5f;
	public int charType = 1;
	public int exPoint = 1;
	public float atkRange = 3f;
	/// <summary>
	/// Seconds until hatching. A value of zero or less makes the unit appear already born in Start
	/// and hatch on the first play frame.
	/// </summary>
	public float bornCount = 3f;
	public int recoveryPoint = 1;
	public float homing = 1f;

	public bool isTarget;

	public LayerMask layerMask;
	/// <summary>
	/// Start replaces this with the set matching animatorName. Index 0 is shown at spawn and index
	/// 1 during the countdown.
	/// </summary>
	public Sprite[] egg;
	public Sprite[] hamuEgg;
	public Sprite[] usagiEgg;
	public Sprite[] goriraEgg;
	public Sprite[] kumaEgg;
	public Sprite[] dragonEgg;

	/// <summary>
	/// Random.Range(0, knockBack) on ints excludes the upper bound, so knock-back happens with
	/// chance 1/knockBack, which is 50% at the default of 2.
	/// </summary>
	public int knockBack = 2;

	private bool move;

	private Rigidbody2D rb;

	private float knockBackRange = 0.2f;
	/// <summary>
	/// Counts down to the next regeneration tick and is reset to 3 seconds after each tick.
	/// </summary>
	private float recoveryCount = 3f;

	private Animator animator;

	private GameObject targetObject;

	private bool hitNow;
	/// <summary>
	/// The side offsets of the parallel hit lines in OnCollisionStay2D, alongside hitRange2.
	/// </summary>
	private float hitRange = 0.2f;
	private float hitRange2 = 0.4f;
	/// <summary>
	/// Grows every frame while the unit is alive; an attack is allowed once it reaches delay, and
	/// it resets to 0 after each attack.
	/// </summary>
	private float delayCount;

	private bool isBorn;
	private bool isDead;

	/// <summary>
	/// While this is positive, Update returns before steering; hit sets it to 0.2 seconds.
	/// </summary>
	private float knockBackTime;

	private CommonEffect commonEffect;
	/// <summary>
	/// Accumulates frame time so that hit shows the damage effect at most once per 0.4 seconds.
	/// </summary>
	private float deltaTime;

	private GameObject BattleSEManager;

	// Use this for initialization
	void Start () {
		
		animator = GetComponent<Animator>();
		rb = GetComponent<Rigidbody2D>();
		maxLife = life;

		MainManagerObj = GameObject.FindGameObjectWithTag("MainManager");
		MainManager = MainManagerObj.GetComponent<MainManager>();

		BattleSEManager = GameObject.Find("BattleSEManager");

		// The child's world scale stays 3 in both branches: 1 × 3 for the egg and 6 × 0.5 once
		// born. Only the body and collider change size.
		if(bornCount > 0){
			if(animatorName == "Hamu"){
				egg = hamuEgg;
			}else if(animatorName == "Dragon"){
				egg = dragonEgg;
			}else if(animatorName == "Usagi"){
				egg = usagiEgg;
			}else if(animatorName == "Morikuma"){
				egg = kumaEgg;
			}else if(animatorName == "Gorira"){
				egg = goriraEgg;
			}
			GetComponent<SpriteRenderer>().sprite = egg[0];
			transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			transform.GetChild(0).transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
			GetComponent<CircleCollider2D>().offset = new Vector2(0.0f, -0.2f);
			GetComponent<CircleCollider2D>().radius = 0.48f;
		}else{
			transform.localScale = new Vector3(6.0f, 6.0f, 6.0f);
			transform.GetChild(0).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			GetComponent<CircleCollider2D>().offset = new Vector2(0.0f, -0.06f);
			GetComponent<CircleCollider2D>().radius = 0.08f;
			animator.enabled = true;
		}

		commonEffect = new CommonEffect();
	}

	// Update is called once per frame
	void Update () {

		// Checked before any timer runs, so once the game is cleared the unit freezes completely.
		if(MainManager.isGameClear){
			//動きにブレーキをかける
			rb.velocity = Vector2.zero;
			return;
		}

		deltaTime += Time.deltaTime;
		if(MainManager.isPlay){
			// The else branch runs on every frame after bornCount reaches zero, so the born scale,
			// collider and Dynamic body type are reapplied each frame.
			if(bornCount > 0){
				bornCount -= Time.deltaTime;
				// A countdown starting at 3 drops to about 2.98 on the first play frame and
				// switches to egg[1] at once. A countdown starting at 5 switches after about 2
				// seconds.
				if(bornCount <= 3){
					GetComponent<SpriteRenderer>().sprite = egg[1];
				}
			}else{
				isBorn = true;
				animator.enabled = true;
				GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
				transform.localScale = new Vector3(6.0f, 6.0f, 6.0f);
				transform.GetChild(0).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				GetComponent<CircleCollider2D>().offset = new Vector2(0.0f, -0.06f);
				GetComponent<CircleCollider2D>().radius = 0.08f;
			}
			//ここから動作
			// A dead unit waits for Destory without acting.
			if(isBorn && !isDead){
				// Set only once the unit has hatched and while it is alive.
				isTarget = true;
				delayCount += Time.deltaTime;
				knockBackTime -= Time.deltaTime;
				recoveryCount -= Time.deltaTime;
				// With recoveryPoint 1, this adds 1 life every 3 seconds. The cap is checked
				// before adding, so life can end above maxLife when recoveryPoint is larger than
				// the gap.
				if(recoveryCount <= 0){
					recoveryCount = 3f;
					if(life < maxLife){
						life += recoveryPoint;
					}
				}
				// The timers above still tick during knock-back, but steering is skipped, so the
				// zero velocity set in hit is kept.
				if(knockBackTime > 0){
					return;
				}

				float newX = 0;
				float newY = 0;

				//最寄の攻撃対象を取得する
				targetObject = serchTag(gameObject);
				if(null == targetObject){
					//動きにブレーキをかける
					rb.velocity = Vector2.zero;
				}else{
					//targetPos座標
					Vector3 targetPos = targetObject.transform.position;
					
					//角度を求める特の計算
					float length_x = targetPos.x - transform.position.x;
					float length_y = targetPos.y - transform.position.y;
					
					//相手の座標に向けて角度計算する
					float rad = Mathf.Atan2(length_y, length_x);
					
					// Converting to degrees and back leaves a unit direction scaled by speed, so
					// the speed is constant at any distance. An offset of (3,4) gives (0.6, 0.8)
					// at speed 1.
					float axis = rad * Mathf.Rad2Deg;  // ラジアンを度に変換
					
					//ベクトルに変換する
					newX = Mathf.Cos(Mathf.Deg2Rad * axis) * speed;
					newY = Mathf.Sin(Mathf.Deg2Rad * axis) * speed;
					
					//方向を指定して速さを一定にする計算
					rb.velocity = new Vector2(newX, newY);
					
					//動く方向を判定しアニメを制御する
					PlayerDir(newX, newY);
				}
			}
		}
	}

	//動く方向を判定しアニメを制御する群
	private void PlayerDir(float newX ,float newY){
		// The dominant axis wins. A tie such as |x| == |y|, or a zero vector, leaves the animator
		// and moveDir unchanged. For example, (0.6, 0.8) selects TOP.
		if(life <= 0){
			return;
		}
		if(newX > 0 && Mathf.Abs(newX) > Mathf.Abs(newY)){
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", true);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", false);
			moveDir = (int)MoveDir.RIGHT;
		}else if(newX < 0 && Mathf.Abs(newX) > Mathf.Abs(newY)){
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", true);
			animator.SetBool ("WorkDown", false);
			moveDir = (int)MoveDir.LEFT;
		}else if(newY > 0 && Mathf.Abs(newX) < Mathf.Abs(newY)){
			animator.SetBool ("WorkUp", true);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", false);
			moveDir = (int)MoveDir.TOP;
		}else if(newY < 0 && Mathf.Abs(newX) < Mathf.Abs(newY)){
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", true);
			moveDir = (int)MoveDir.BUTTOM;
		}
	}

	//統合シーンゲームマネージャーからリストを取得して、最も近い攻撃対象を探し出してくれる関数
	private GameObject serchTag(GameObject nowObj) {
		// A nearDis of 0 means nothing has been chosen yet, so the first candidate is always
		// taken.
		float tmpDis = 0;
		float nearDis = 0;
		GameObject targetObj = null;
		try{
			// An object with none of the three enemy components is still counted as a candidate,
			// without an isTarget check.
			foreach(GameObject obj in MainManager.enemyObjs) {
				
				if(null == obj){
					continue;
				}
				if(null != obj.GetComponent<Enemy>()){
					if(!obj.GetComponent<Enemy>().isTarget){
						continue;	//noneターゲットになっているので値を取得しない
					}
				}else if(null != obj.GetComponent<BigEnemy>()){
					if(!obj.GetComponent<BigEnemy>().isTarget){
						continue;	//noneターゲットになっているので値を取得しない
					}
				}else if(null != obj.GetComponent<BossEnemy>()){
					if(!obj.GetComponent<BossEnemy>().isTarget){
						continue;	//noneターゲットになっているので値を取得しない
					}
				}
				//引数objとtagGameObjectPositionを比較（2点間の距離を取得） 
				tmpDis = Vector3.Distance(obj.transform.position, nowObj.transform.position); 
				//上記のtmpDisが0だった場合、引数objとtagGameObjectPositionの距離が、nearObjの距離よりも近かったら 
				if(nearDis == 0 || nearDis > tmpDis) { 
					//nearDisを求めた距離で上書きする 
					nearDis = tmpDis; 
					//nearObjを引数objで上書きする 
					targetObj = obj; 
				} 
			} 
		}catch(MissingReferenceException){
			// Accessing a destroyed entry throws MissingReferenceException. The list is rebuilt by
			// MainManager and the whole search restarts recursively until a pass finishes cleanly.
			MainManager.ReSearchTag();
			return serchTag(nowObj);
		}
		return targetObj; 
	}

	//HPノックバック処理
	public void hit(GameObject enemy){

		// A dead unit or an unhatched egg ignores hits, and so does an attacker with none of the
		// three enemy components.
		if(isDead){
			return;	//死んでる場合は計算処理しない
		}

		if(!isBorn){
			return;
		}
		
		int dir = 0;
		int eAtk = 0;
		int eCType = 0;
		if(null == enemy){
			return;
		}
		if(null != enemy.GetComponent<Enemy>()){
			dir = enemy.GetComponent<Enemy>().moveDir;
			eAtk = enemy.GetComponent<Enemy>().atk;
			eCType = enemy.GetComponent<Enemy>().charType;
		}else if(null != enemy.GetComponent<BigEnemy>()){
			dir = enemy.GetComponent<BigEnemy>().moveDir;
			eAtk = enemy.GetComponent<BigEnemy>().atk;
			eCType = enemy.GetComponent<BigEnemy>().charType;
		}else if(null != enemy.GetComponent<BossEnemy>()){
			dir = enemy.GetComponent<BossEnemy>().moveDir;
			eAtk = enemy.GetComponent<BossEnemy>().atk;
			eCType = enemy.GetComponent<BossEnemy>().charType;
		}else{
			return;
		}
		//まずはノックバック処理
		int num = Random.Range(0, knockBack);
		if(num == 0){
			//動きにブレーキをかける
			rb.velocity = Vector2.zero;
			knockBackTime = 0.2f;	//受け流し中は行動を停止する
			// The unit is pushed 0.2 along the attacker's facing. After 0.05 seconds it turns back
			// toward the attacker; for example, an attacker facing TOP pushes it up and it then
			// faces down.
			if(dir == (int)MoveDir.TOP){
				transform.position = new Vector3(transform.position.x, transform.position.y + knockBackRange, 0);
				StartCoroutine(HitMoveDir(0, -1));
			}else if(dir == (int)MoveDir.RIGHT){
				transform.position = new Vector3(transform.position.x + knockBackRange, transform.position.y, 0);
				StartCoroutine(HitMoveDir(-1, 0));
			}else if(dir == (int)MoveDir.BUTTOM){
				transform.position = new Vector3(transform.position.x, transform.position.y - knockBackRange, 0);
				StartCoroutine(HitMoveDir(0, 1));
			}else if(dir == (int)MoveDir.LEFT){
				transform.position = new Vector3(transform.position.x - knockBackRange, transform.position.y, 0);
				StartCoroutine(HitMoveDir(1, 0));
			}
		}

		//倍率や、防御力の計算をする
		float tmpAtk = eAtk - (eAtk * def / 100);
		if(tmpAtk < 1){
			tmpAtk = 1;
		}

		//通常は相性の数値と同じ、自女形→男、男→年、年→女→****
		if(charType == 1 && eCType == 3 ){
			tmpAtk *= 1.2f;
		}else if(charType == 2 && eCType == 1 ){
			tmpAtk *= 1.2f;
		}else if(charType == 3 && eCType == 2 ){
			tmpAtk *= 1.2f;
		}

		// Attacker types 1 and 3 play the kick sound; all other types play the sword sound.
		if(eCType == 1 || eCType == 3 ){
			BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.KICK);
		}else{
			BattleSEManager.GetComponent<BattleSEManager>().PlayBattleSE((int)BattleSE.SWORD);
		}

		life -= (int)tmpAtk;
		if(deltaTime > 0.4f){
			deltaTime = 0;
			commonEffect.BattleDamege(gameObject);
		}

		// isDead is set first so that later hits and Update stop acting on the unit during the 0.6
		// second death animation.
		if(life <= 0){
			isDead = true;   //buggフィックス

			//死亡する仲間から人数を減らす
			Dictionary<string, int> removeAnimatorMap = new Dictionary<string, int>();
			foreach(KeyValuePair<string, int> pair in MainManager.teamPlayerNumMap){
				if(animatorName == pair.Key){
					removeAnimatorMap.Add(pair.Key, MainManager.teamPlayerNumMap[pair.Key] - 1);
				}
			}
			foreach(KeyValuePair<string, int> pair in removeAnimatorMap){
				MainManager.teamPlayerNumMap[pair.Key] = pair.Value;
			}

			// With physics disabled and the tag cleared, the unit stops colliding and no longer
			// matches tag-based lookups while the death animation plays.
			GetComponent<Rigidbody2D>().simulated = false;
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", false);
			animator.SetBool ("Dead", true);
			Invoke("Destory", 0.6f);

			gameObject.tag = "Untagged";
		}
	}

	private void Destory(){
		Destroy(gameObject);
	}

	/// <summary>
	/// Runs after the knock-back so that the animator and moveDir face the attacker again.
	/// </summary>
	IEnumerator HitMoveDir(int x, int y) {
		yield return new WaitForSeconds(0.05f);
		PlayerDir(x, y);
		yield return null;
	}

	/// <summary>
	/// Attacks only objects tagged Enemy, and only when delayCount has reached delay and the unit
	/// has hatched.
	/// </summary>
	void OnCollisionStay2D (Collision2D col) {
		if(col.gameObject.tag == "Enemy"){
			//攻撃処理
			if(hitNow || delay > delayCount){
				return;
			}
			if(!isBorn){
				return;
			}

			//あたったかどうかさらにレイキャストで計算
			bool isHit = false;
			//ヒットボックスを4本レイを飛ばして、できるキャラだけあたり判定を持たせる
			if(moveDir == (int)MoveDir.TOP){
				isHit = Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0), transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange, transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 + transform.right * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange, transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 - transform.right * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange2, transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 + transform.right * hitRange2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange2, transform.position - new Vector3(0, 0.4f, 0) + transform.up * 2 - transform.right * hitRange2, layerMask);
			}else if(moveDir == (int)MoveDir.RIGHT){
				isHit = Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0), transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange, transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 + transform.up * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange, transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 - transform.up * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange2, transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 + transform.up * hitRange2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange2, transform.position - new Vector3(0, 0.4f, 0) + transform.right * 2 - transform.up * hitRange2, layerMask);
			}else if(moveDir == (int)MoveDir.BUTTOM){
				isHit = Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0), transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange, transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 + transform.right * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange, transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 - transform.right * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.right * hitRange2, transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 + transform.right * hitRange2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.right * hitRange2, transform.position - new Vector3(0, 0.4f, 0) - transform.up * 2 - transform.right * hitRange2, layerMask);
			}else if(moveDir == (int)MoveDir.LEFT){
				isHit = Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0), transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange, transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 + transform.up * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange, transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 - transform.up * hitRange, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) + transform.up * hitRange2, transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 + transform.up * hitRange2, layerMask)
				||Physics2D.Linecast (transform.position - new Vector3(0, 0.4f, 0) - transform.up * hitRange2, transform.position - new Vector3(0, 0.4f, 0) - transform.right * 2 - transform.up * hitRange2, layerMask);
			}
			
			if(!isHit){
				return;
			}

			// hitNow blocks re-entry while the enemy's hit runs. Resetting delayCount then starts
			// the next cooldown.
			hitNow = true;
			if(null != col.gameObject.GetComponent<Enemy>()){
				col.gameObject.GetComponent<Enemy>().hit(gameObject);
			}else if(null != col.gameObject.GetComponent<BigEnemy>()){
				col.gameObject.GetComponent<BigEnemy>().hit(gameObject);
			}else{
				col.gameObject.GetComponent<BossEnemy>().hit(gameObject);
			}
			hitNow = false;
			delayCount = 0;
		}
	}

	private void OnTriggerEnter2D(Collider2D col){
	}
}
