/*
 * Moves a 2D character toward the point where the mouse is pressed, and places a marker prefab
 * there. Each frame it sets a fixed-speed velocity toward the marker and switches the animator's
 * direction flags. It stops when its trigger touches an object tagged "MovePoint".
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    bool move;
    Vector3 movePoint;

    public GameObject movePointPrefab;
    GameObject movePointObject;

    //移動速度
    const float speed = 2.0f;

    // Rigidbody
    Rigidbody2D rb;

    //アニメーション
    Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
        //Rigidbyとbodyを取得
        rb = GetComponent<Rigidbody2D>();
    }


    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // While the button is held, the marker is destroyed and re-created every frame, so it
            // follows the cursor.
            Destroy(movePointObject);

            Vector3 screenPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            movePoint = new Vector3(screenPos.x, screenPos.y, 10);
            movePointObject = Instantiate(movePointPrefab, new Vector3(movePoint.x, movePoint.y, 10), Quaternion.identity);
            move = true;
        }

        if (move)
        {
            float x = 0f;
            float y = 0f;

            //目的地のベクトル
            Vector3 dirPlayerPos = movePoint;

            float dx = dirPlayerPos.x - transform.position.x;
            // The target is treated as 0.3 units above the clicked point.
            float dy = dirPlayerPos.y - transform.position.y + 0.3f;

            //プレイヤー位置から目的地までのラジアン角
            float rad = Mathf.Atan2(dy, dx);

            //プレイヤー位置から目的地までの角度（度単位）
            float angle = rad * Mathf.Rad2Deg;


            // The speed is always 2, whatever the distance; dx = 3 and dy = 4 give a velocity of
            // (1.2, 1.6).
            x = Mathf.Cos(Mathf.Deg2Rad * angle) * speed;
            y = Mathf.Sin(Mathf.Deg2Rad * angle) * speed;

            rb.velocity = new Vector2(x, y);

            // The larger component picks the direction, so (1.2, 1.6) sets PlayerUp. When |x|
            // equals |y|, no branch matches, and the previous flags stay set.
            if (x > 0 && Mathf.Abs(x) > Mathf.Abs(y))
            {
                animator.SetBool("PlayerUp", false);
                animator.SetBool("PlayerRight",true);
                animator.SetBool("PlayerLeft", false);
                animator.SetBool("PlayerDown", false);
            }
            else if (x < 0 && Mathf.Abs(x) > Mathf.Abs(y))
            {
                animator.SetBool("PlayerUp", false);
                animator.SetBool("PlayerRight", false);
                animator.SetBool("PlayerLeft", true);
                animator.SetBool("PlayerDown", false);

            }
            else if (y > 0 && Mathf.Abs(x) < Mathf.Abs(y))
            {
                animator.SetBool("PlayerUp", true);
                animator.SetBool("PlayerRight", false);
                animator.SetBool("PlayerLeft", false);
                animator.SetBool("PlayerDown", false);
            }
            else if (y < 0 && Mathf.Abs(x) < Mathf.Abs(y))
            {
                animator.SetBool("PlayerUp", false);
                animator.SetBool("PlayerRight", false);
                animator.SetBool("PlayerLeft", false);
                animator.SetBool("PlayerDown", true);
            }


        }
        else {

            rb.velocity = Vector2.zero;
        }
    }


    private void OnTriggerEnter2D(Collider2D col)
    {
        // Stopping clears move, so the next Update sets the velocity to zero.
        if (col.tag == "MovePoint")
        {
            move = false;
            Destroy(movePointObject);
        }
    }
}
