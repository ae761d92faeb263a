/*
 * Moves the player by keyboard axes, on-screen left/right buttons, or by heading toward a held
 * mouse or touch point. Awake finds the GameManager and the object tagged "TouchTarget". Start
 * caches the child HandArmController and the HandController's object, and Update relies on them.
 * Each frame, Update passes the attack button state on to HandController. An animation event picks
 * a HandArmController attack by its type. When PlayerDamageCollider sends
 * RedirectedOnTriggerEnter2D on contact with an Enemy, the player shows an effect and is
 * destroyed.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Kept out of serialization; the damage handler sets it to 2.
	/// </summary>
	[System.NonSerialized]
	public int status;														//0:初期状態 1:敗北 2:ダメージ
	public float speed;														//プレイヤーのスピード
	
    private GameObject gameManagerObj;										//ゲームマネージャオブジェクト
	private GameManager gameManager;										//ゲームマネージャ
	private GameObject TouchTargetObj;
	private GameObject nakamaObj;
	private bool pressBtnLeft;
	private bool pressBtnRight;
	private bool pressBtnAttack;

	private GameObject handObj;												//ハンドオブジェクト
	private HandArmController handArmController;							//ハンドコントローラ

	private GameObject handArmObj;											//ハンドアームオブジェクト
	private GameObject legObj;												//レッグオブジェクト

	[System.NonSerialized]
	public bool facingRight = true;											//右向きか
	public bool facingRightOld;
	
	public float atkSpeedPower = 1;											//攻撃速度力 引数１
	public float movePower = 1;												//移動力　	引数２
	public float atkPower = 1;												//攻撃力　	引数３

	[System.NonSerialized]
	public int armPartsNum;
	private int movePartsNum;
	private int movePartsAnimeType;
	[System.NonSerialized]
	public int powerPartsNum;
	private int nakamaPartsNum;
	
	public float walkForce = 150f;											//歩いてる時の歩行加速度
	public float flyForce = 50f;											//飛んでる時の飛行速速度
	public float maxWalkSpeed = 3f;											//歩いてる時の最大歩行速度
	public float maxFlySpeed = 5f;											//飛んでる時の最大飛行速度

    private GameObject[] autoCollectorNakamaObj = new GameObject[2];

	/// <summary>
	/// The touch movement speed ramps up while the button is held and starts from 2.
	/// </summary>
	private float moveSpeed = 2f;

	private Vector2 vec;
	private Vector3 prev;
	
	private GameObject targetObj;

	// Use this for initialization
	private void Awake () {
		//ゲームマネージャの取得
		gameManagerObj = GameObject.FindGameObjectWithTag("GameManager");
		if( gameManagerObj != null ){
			gameManager = gameManagerObj.GetComponent<GameManager>();
		}
		// A missing TouchTarget makes the mouse-hold branch of Update throw.
		TouchTargetObj = GameObject.FindGameObjectWithTag ("TouchTarget");
	}

    // Use this for initialization
    void Start()
    {
		vec = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
		handArmController = GetComponentInChildren<HandArmController>();
		// GetComponentInChildren also checks this object. With no HandController, it returns null
		// and .gameObject throws.
		handObj = GetComponentInChildren<HandController>().gameObject;
    }

	// Update is called once per frame
	void Update ()
	{
		//プレイヤー移動
		float xaxis = Input.GetAxis("Horizontal");	//キーボードの左右検知
		float yaxis = Input.GetAxis("Vertical");		//キーボード上下検知
		// Forces of 30 across and 50 up, scaled by axes in -1..1, are added every frame.
		GetComponent<Rigidbody2D>().AddForce(Vector2.right * xaxis * 30f);
		GetComponent<Rigidbody2D>().AddForce(Vector2.up * yaxis * 50f);

		//ボタンで左右移動と攻撃
		if (pressBtnLeft || pressBtnRight) {
			// If both buttons are held, right wins, because facing is taken from pressBtnRight.
			facingRight = pressBtnRight;
			Move(facingRight ? Vector2.right : Vector2.left);
		}
		// Written every frame, so releasing the button clears HandController's trigger on the next
		// frame.
		handObj.GetComponent<HandController>().attackTrigger = pressBtnAttack;

		//タッチした位置へ移動
		if (Input.GetMouseButton (0)) {
			// Assigning to a Vector2 drops z, and the call needs a camera tagged MainCamera.
			vec = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			TouchTargetObj.transform.position = new Vector3 (vec.x, vec.y, 0);
			// The speed gains 0.1 per held frame, reaching about 6 after 40 frames, and drops back
			// to 2 on release.
			if (moveSpeed < 6) {
				moveSpeed += 0.1f;
			}
			MoveToTarget (TouchTargetObj);
		}
		else {
			moveSpeed = 2.0f;
		}
	}

	private void MoveToTarget(GameObject target) {
		//プレイヤーの方向転換
		var dir = target.transform.position - transform.position;
		var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		Quaternion quaternion;
		quaternion = new Quaternion();
		// The -90 turns the object's up axis toward the target. A target straight to the right
		// gives atan2 0, so z is -90.
		quaternion.eulerAngles = new Vector3(0, 0, angle - 90);
		transform.rotation = quaternion;
		//プレイヤー移動
		GetComponent<Rigidbody2D>().velocity = (target.transform.position - transform.position).normalized * moveSpeed;
	}

	public void OnPress(bool isDown) {
		Debug.Log ("PRESS(" + ((isDown == true) ? "DOWN" : "UP") + "): " + UIEventTrigger.current.name);

		if (UIEventTrigger.current.name.Equals ("Btn_Left")) {
			pressBtnLeft = true;
		} else if (UIEventTrigger.current.name.Equals ("Btn_Right")) {
			pressBtnRight = true;
		}

		if (UIEventTrigger.current.name.Equals ("Btn_Attack")) {
			pressBtnAttack = true;
		}
	}

	public void OnRelease() {
		Debug.Log("release:" + UIEventTrigger.current.name);

		if (UIEventTrigger.current.name.Equals("Btn_Left")) {
			pressBtnLeft = false;
		}

		if (UIEventTrigger.current.name.Equals("Btn_Right")) {
			pressBtnRight = false;
		}

		if (UIEventTrigger.current.name.Equals("Btn_Attack")) {
			pressBtnAttack = false;
		}
    }

	//攻撃アニメーションイベント
    private void AttackAnimationEvent() {
		// The cases use HandArmController.type values to pick a spawn method and sound; unlisted
		// values do nothing.
		switch (handArmController.type) {
			case 10:
				handArmController.swingSlash();
				Sound.PlaySe ("se_punch-swing1", -1, 0.7f);
				break;
			case 1:
				handArmController.swordSlash();
				Sound.PlaySe ("se_sword-gesture1", -1, 0.7f);
				break;
			case 2:
				handArmController.swingSlash();
				Sound.PlaySe ("se_sword-gesture1", -1, 0.7f);
				break;
			case 3:
				handArmController.drillSlash();
				break;
			case 4:
				handArmController.gunShoot();
				// The gun sound depends on armPartsNum: 14–16 play one clip, 17–18 another, and
				// anything else a third.
				if (this.armPartsNum >= 14 && this.armPartsNum <= 16) {
					Sound.PlaySe ("se_gun", -1, 0.7f);
				} else if (this.armPartsNum == 17 || this.armPartsNum == 18) {
					Sound.PlaySe ("se_gun-fire05", -1, 0.7f);
				} else {
					Sound.PlaySe ("se_ricochets1", -1, 0.7f);
				}
				break;
			default:
				break;
		}		
    }

	private void Move(Vector2 direction) {
		gameObject.GetComponent<Animator>().SetBool("stop", false);				//移動アニメーションスタート
		gameObject.GetComponent<Animator>().SetBool("move", true);
		Vector2 pos = transform.position;
		// Atan2(x,y) measured about the back axis: right gives 90, so z is -90, and left gives z
		// +90, matching MoveToTarget.
		var rotationZ = Mathf.Rad2Deg * Mathf.Atan2(direction.x, direction.y);
		transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.back);
		// エネミー方向に体の向きを変更
		pos += direction * speed * Time.deltaTime;							// エネミー方向に移動
		transform.position = pos;
	}

	//当たり判定
	void OnTriggerEnter2D(Collider2D other) {
		GameObject other2 = other.GetComponent<Collider2D> ().gameObject;		//衝突した相手のゲームオブジェクト
		if (other2.tag == "Spirit") {
		}
	}

	/// <summary>
	/// Reached by name through SendMessage from PlayerDamageCollider on a child.
	/// </summary>
	private void RedirectedOnTriggerEnter2D(Collider2D collider) {
		//親の当り判定に受け取り処理を流し込める
		status = 2;

		//キズついた
		Sound.PlaySe ("se_spirit_damage", -1, 0.7f);

		//敵を撃破
		GameObject spiritAtkEfPrefab = (GameObject)Resources.Load ("Prefabs/Effects/iTween_CircleEffect_Enemy");
		// Not parented, so the effect survives the player's destruction and goes after its own
		// 0.5s.
		GameObject circleEfObj = Instantiate (spiritAtkEfPrefab, gameObject.transform.position, Quaternion.Euler (new Vector3 (0, 0, 0)));
		Destroy (circleEfObj, 0.5f);

		//自身を削除
		Destroy (gameObject);
	}
}
