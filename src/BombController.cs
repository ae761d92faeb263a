/*
 * Sets up a bomb or gimmick block in a 2D scene. Start orients it from gimmickType. For bombType
 * below 5, Start also removes the object later, plays a sound and shakes the main camera. Trigger
 * contacts with objects tagged "Spirit" then act by bombType: type 6 moves the spirit onto the
 * type 7 bombs it finds by tag, and type 8 pushes it in a direction set by gimmickType. The
 * GameManager reference is looked up by tag and stays null if none is found.
 */
using System.Collections;
using UnityEngine;

public class BombController : MonoBehaviour
{
    [SerializeField, Range(0, 10), Tooltip("ボムの種類(色等)")]
    public int bombType = 0;

    [SerializeField, Range(0, 5), Tooltip("ギミックの種類(移動等)")]
    public int gimmickType = 0;

    Vector3 initPosition;

    // GameManager
    GameObject gameManagerObj;
    GameManager gameManager;

    float moveSpeed = 0.0f;//next move distance

    float speed = 12.0f;
    void Start()
    {
        // GameManager取得
        gameManagerObj = GameObject.FindGameObjectWithTag("GameManager");
        if (gameManagerObj != null)
        {
            gameManager = gameManagerObj.GetComponent<GameManager>();
        }

        Vector3 vec = new Vector3(0, 0, 0);
        // gimmickType 1 to 4 maps to Z rotations of 0, 90, 180 and 270 degrees; 0 and other values
        // keep the rotation set in the scene.
        switch (gimmickType)
        {
            case 1:
                vec = new Vector3(0, 0, 0);
                this.transform.rotation = Quaternion.Euler(vec);
                break;
            case 2:
                vec = new Vector3(0, 0, 90);
                this.transform.rotation = Quaternion.Euler(vec);
                break;
            case 3:
                vec = new Vector3(0, 0, 180);
                this.transform.rotation = Quaternion.Euler(vec);
                break;
            case 4:
                vec = new Vector3(0, 0, 270);
                this.transform.rotation = Quaternion.Euler(vec);
                break;
            case 0:
            default:
                break;
        }

        // Recorded after the rotation above, so it holds the placed position.
        initPosition = this.transform.position;

        if(bombType < 5)
        {
            // Types 0 to 4 remove themselves 4.5 seconds after Start; the 0.4-second camera shake
            // ends well before that.
            Destroy(this.gameObject, 4.5f);
            Sound.PlaySe("se_bomb", -1, 0.2f);

            // 魂がぶつかる衝撃演出
            GameObject obj = GameObject.Find("Main Camera");
            Hashtable hash = iTween.Hash(
                "x", 0.4f,
                "time", 0.4f
            );
            iTween.ShakePosition(obj, hash);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var otherObj = other.GetComponent<Collider2D>().gameObject;
        if(bombType == 6)
        {
            // 魂を時計回りに回転させるブロック

            if(otherObj.tag == "Spirit")
            {
                // 魂
                GameObject[] objs = GameObject.FindGameObjectsWithTag("Bomb");
                foreach(var obj in objs)
                {
                    // タップで移動するボム
                    if (obj == null) continue;

                    // Each type 7 bomb in turn sets the spirit's position, so with several of them
                    // the last one found decides where the spirit ends.
                    if(obj.GetComponent<BombController>().bombType == 7)
                    {
                        // スピードを上げてって
                        if (moveSpeed < 8.0f)
                        {
                            // moveSpeed belongs to this block and keeps growing across contacts,
                            // by 0.1 per matching bomb, until it reaches about 8; from 0 that
                            // takes roughly 80 steps.
                            moveSpeed += 0.1f;
                        }

                        // 魂の位置
                        otherObj.transform.position = Vector2.MoveTowards(otherObj.transform.position, new Vector2(this.transform.position.x, this.transform.position.y), moveSpeed * Time.deltaTime);
                        // 魂の位置をスケールに合わせる
                        otherObj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0);
                    }

                }
            }
        }
        else if (bombType == 7)
        {
            // タップで移動するボム

        }
        else if (bombType == 8)
        {
            // 魂が進む方向が変わるブロック
            if (otherObj.tag == "Spirit")
            {
                // Push direction follows the Start rotation: 1 up, 2 left, 3 down, 4 right, each
                // with force 1000; Vector2.left * -1000 points right.
                switch (gimmickType)
                {
                    case 4:
                        otherObj.GetComponent<Rigidbody2D>().AddForce(Vector2.left * -1000);
                        break;
                    case 2:
                        otherObj.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 1000);
                        break;
                    case 1:
                        otherObj.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 1000);
                        break;
                    case 3:
                        otherObj.GetComponent<Rigidbody2D>().AddForce(Vector2.up * -1000);
                        break;
                    default:
                        break;
                }
            }
        }



    }

    void Update()
    {
    }

    /// <summary>
    /// atan2 gives the angle from +X, and subtracting 90 turns the local up axis toward the target;
    /// a target straight above gives 90, so rotation 0. Velocity is then set toward the target at
    /// speed 12.
    /// </summary>
    void LookAtTarget(Vector3 target)
    {
      Vector3 direction = target - transform.position;
      float angle=Mathf.Atan2(direction.y,direction.x)* Mathf.Rad2Deg;
      transform.rotation = new Quaternion();
      transform.eulerAngles = new Vector3(0,0,angle-90);
      GetComponent<Rigidbody2D>().velocity = (target - transform.position).normalized * speed;
    }
}
