using UnityEngine;

/// <summary>
/// Magic shot. It flies from where it is made toward tagetPoint, turning toward targetObject as
/// it goes (more strongly the higher homing is), and strikes the first unit of the other side it
/// touches: an Enemy-tagged unit when isPlayer, a Player-tagged one otherwise. The strike is the
/// caster's, so the unit's hit reads the caster's atk, type and facing. Needs a trigger collider
/// and a kinematic Rigidbody2D.
/// </summary>
public class FireBall : MonoBehaviour
{
    public Vector3 tagetPoint;//目標地点
    public float homing = 1f;//追尾度
    public GameObject targetObject;//ターゲットオブジェクト
    public GameObject parentGameObject;//魔法を放ったキャラ
    public bool isPlayer;//プレイヤー側の魔法かどうか

    float speed = 6f;//飛ぶ速さ
    float lifeTime = 3f;//消えるまでの時間
    float flyDistance;//目標地点までの距離
    float flown;//飛んだ距離
    float dirX;
    float dirY;
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        flyDistance = Vector3.Distance(transform.position, tagetPoint);
        // The first heading is straight at the target point.
        float rad = Mathf.Atan2(tagetPoint.y - transform.position.y, tagetPoint.x - transform.position.x);
        dirX = Mathf.Cos(rad);
        dirY = Mathf.Sin(rad);
    }

    void Update()
    {
        lifeTime -= Time.deltaTime;
        // Gone when its time is up, when the target is gone, or once it has flown as far as the
        // target point was (plus a little), whether or not it met anything.
        if (lifeTime <= 0 || null == targetObject || flown > flyDistance + 0.5f)
        {
            Destroy(gameObject);
            return;
        }

        // Turns toward the target's current position; homing sets how fast it turns.
        float toTarget = Mathf.Atan2(targetObject.transform.position.y - transform.position.y, targetObject.transform.position.x - transform.position.x);
        float steer = homing * 5f * Time.deltaTime;
        if (steer > 1f)
        {
            steer = 1f;
        }
        dirX = dirX + (Mathf.Cos(toTarget) - dirX) * steer;
        dirY = dirY + (Mathf.Sin(toTarget) - dirY) * steer;
        float length = Mathf.Abs(dirX) + Mathf.Abs(dirY) == 0 ? 1f : Vector3.Distance(new Vector3(dirX, dirY, 0), Vector3.zero);
        dirX = dirX / length;
        dirY = dirY / length;

        rb.velocity = new Vector2(dirX * speed, dirY * speed);
        flown += speed * Time.deltaTime;
    }

    //あたり判定
    void OnTriggerEnter2D(Collider2D col)
    {
        string targetTag = isPlayer ? "Enemy" : "Player";
        if (col.tag != targetTag)
        {
            return;
        }

        GameObject hitObject = col.gameObject;
        // A caster that has died deals no damage; the shot still vanishes.
        if (null != parentGameObject)
        {
            if (isPlayer)
            {
                if (hitObject.GetComponent<Enemy>())
                {
                    hitObject.GetComponent<Enemy>().hit(parentGameObject);
                }
                else if (hitObject.GetComponent<BigEnemy>())
                {
                    hitObject.GetComponent<BigEnemy>().hit(parentGameObject);
                }
                else if (hitObject.GetComponent<BossEnemy>())
                {
                    hitObject.GetComponent<BossEnemy>().hit(parentGameObject);
                }
            }
            else
            {
                if (hitObject.GetComponent<Player2>())
                {
                    hitObject.GetComponent<Player2>().hit(parentGameObject);
                }
                else if (hitObject.GetComponent<BigPlayer>())
                {
                    hitObject.GetComponent<BigPlayer>().hit(parentGameObject);
                }
            }
        }
        Destroy(gameObject);
    }
}
