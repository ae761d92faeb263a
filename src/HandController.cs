/*
 * Plays a timed attack sequence on a hand object and its child named "HandArm". PlayerController
 * writes the attack button state into attackTrigger every frame. When the trigger is up and no
 * sequence is running, Update latches isRun and picks a case by type. Each case schedules spawn
 * methods by name with Invoke and starts iTween rotate and scale tweens on both the hand and the
 * arm, and some tweens name compStop as their completion callback. compStop stops all tweens on
 * both objects, puts back fixed rotations and the arm's cached scale, and clears isRun, so a held
 * button starts the next sequence. The spawn methods place hits like HandArmController's, but keep
 * them 0.5s and push the bullet differently.
 */
using UnityEngine;

public class HandController : MonoBehaviour
{
	public bool attackTrigger;												//アタックトリガー
	public int type;                                                        //武器のタイプ

	private bool isRun;														//更新中か

	private GameObject handArmObj;											//ハンドアームオブジェクト
	private Vector3 handArmInitScale;										//ハンドアームの初期の大きさ

    private GameObject player;												//プレイヤー
	private PlayerController playerController;                  			//プレイヤーコントローラ

	// Use this for initialization
	private void Start () {
		// Cancels any iTween animation still attached to the hand before the controller starts
		// using it.
		iTween.Stop(this.gameObject);

		// Transform.Find looks among direct children by name; if none is called "HandArm", it
		// returns null and reading .gameObject throws.
		handArmObj = gameObject.transform.Find ("HandArm").gameObject;
		// Cached so compStop can restore the arm's size after the ScaleTo tweens used by types 2
		// and 3.
		handArmInitScale = handArmObj.transform.localScale;

		//プレイヤー取得
        player = GameObject.FindGameObjectWithTag("Player");
        // Without a Player, playerController stays null, and every Invoked spawn method throws
        // when it checks facingRight.
        if (player != null) {
            playerController = player.GetComponent<PlayerController>();
        }
	}
	
	// Update is called once per frame
	private void Update () {
		// One sequence per latch: isRun stays true until compStop clears it, so a held button
		// cannot restart a sequence mid-way.
		if (attackTrigger && !isRun) {
			isRun = true;
			// A type with no case falls to default, which schedules nothing, so no completion
			// callback follows to clear isRun.
			switch (type) {
			// Cases 0 and 4 are punch-style swings that spawn swingSlash.
			case 0:
				//1.2f
				Invoke ("swingSlash", 1.2f);
                // iTween RotateBy takes z in whole turns, so 0.5 swings the hand half a turn. The
                // first pair of tweens starts at once and the second pair waits out its 1s delay.
                iTween.RotateBy(this.gameObject, iTween.Hash("z", 0.5f, "time", 1, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
                iTween.RotateBy(handArmObj, iTween.Hash("z", -0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
                // This tween and the next name compStop as the callback, sent to the object given
                // as oncompletetarget. The punch is Invoked at 1.2s, while this delayed pair is
                // running.
                iTween.RotateBy(this.gameObject, iTween.Hash("z", -0.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "compStop", "oncompletetarget", this.gameObject, "loopType", "pingPong", "delay", 1));
                iTween.RotateBy(handArmObj, iTween.Hash("z", -0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "compStop", "oncompletetarget", handArmObj, "loopType", "pingPong", "delay", 1));
				break;
			case 1:
				//0.5f
				Invoke ("swordSlash", 0.5f);
                iTween.RotateBy(this.gameObject, iTween.Hash("z", -0.1f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
                iTween.RotateBy(handArmObj, iTween.Hash("z", 0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
				// The hand turns back by 0.5 while the arm swings -0.7, both starting at 0.5s.
				iTween.RotateBy(this.gameObject, iTween.Hash("z", 0.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "compStop", "oncompletetarget", this.gameObject, "loopType", "pingPong", "delay", 0.5f));
				iTween.RotateBy(handArmObj, iTween.Hash("z", -0.7f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "compStop", "oncompletetarget", handArmObj, "loopType", "pingPong", "delay", 0.5f));
				break;
			case 2:
				//0.5f,0.7f,0.9f
				Invoke ("drillSlash", 0.5f);
				Invoke ("drillSlash", 0.7f);
				Invoke ("drillSlash", 0.9f);
                iTween.RotateBy(this.gameObject, iTween.Hash("z", 0.1f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
                iTween.RotateBy(handArmObj, iTween.Hash("z", -0.1f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
				// From 0.5s, the hand wobbles over 1.5s with elastic easing and names compStop on
				// itself.
				iTween.RotateBy (this.gameObject, iTween.Hash ("z", 0.1f, "time", 1.5f, "easeType", iTween.EaseType.easeOutElastic, "oncomplete", "compStop", "oncompletetarget", this.gameObject, "loopType", "pingPong", "delay", 0.5f));
				// This arm rotation has no callback; the arm's compStop callback comes from the
				// ScaleTo on the next line.
				iTween.RotateBy(handArmObj, iTween.Hash("z", -0.1f, "time", 1.5f, "easeType", iTween.EaseType.easeOutElastic, "loopType", "pingPong", "delay", 0.5f));
				// Scales the arm to 1.0 in x and y. compStop later puts back handArmInitScale
				// whatever this reached.
				iTween.ScaleTo (handArmObj, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 1.5f, "easeType", iTween.EaseType.easeOutElastic, "loopType", "pingPong", "oncomplete", "compStop", "oncompletetarget", handArmObj, "delay", 0.5f));
				break;
			case 3:
				//0.5f,0.7f,1.0f
				Invoke ("gunShoot", 0.5f);
				Invoke ("gunShoot", 0.7f);
				Invoke ("gunShoot", 1);
                iTween.RotateBy(this.gameObject, iTween.Hash("z", 0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
                iTween.RotateBy(handArmObj, iTween.Hash("z", -0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
					iTween.RotateBy (this.gameObject, iTween.Hash ("z", 0.2f, "time", 1.5f, "easeType", iTween.EaseType.linear, "oncomplete", "compStop", "oncompletetarget", this.gameObject, "loopType", "pingPong", "delay", 0.5f));
					iTween.RotateBy(handArmObj, iTween.Hash("z", -0.05f, "time", 1.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong", "delay", 0.5f));
					// With no delay, this ScaleTo starts together with the first rotation pair.
					// The one below targets 1.2 and starts at 0.5s.
					iTween.ScaleTo (handArmObj, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 1.5f, "easeType", iTween.EaseType.easeOutElastic, "loopType", "pingPong", "oncomplete", "compStop", "oncompletetarget", handArmObj));
					iTween.ScaleTo (handArmObj, iTween.Hash ("x", 1.2f, "y", 1.2f, "time", 1.5f, "easeType", iTween.EaseType.easeOutElastic, "loopType", "pingPong", "oncomplete", "compStop", "oncompletetarget", handArmObj, "delay", 0.5f));
				break;
			case 4:
				//1.2f
				Invoke ("swingSlash", 1.2f);
                iTween.RotateBy(this.gameObject, iTween.Hash("z", 0.5f, "time", 1, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
                iTween.RotateBy(handArmObj, iTween.Hash("z", -0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
                iTween.RotateBy(this.gameObject, iTween.Hash("z", -0.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "compStop", "oncompletetarget", this.gameObject, "loopType", "pingPong", "delay", 1));
                iTween.RotateBy(handArmObj, iTween.Hash("z", -0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "compStop", "oncompletetarget", handArmObj, "loopType", "pingPong", "delay", 1));
				break;
			default:
				break;
			}			
		} else if(!attackTrigger) {
		}		
	}

	/* Hand攻撃メソッド */
	//殴る（手:0）
	private void swingSlash() {
		GameObject swingSlash = (GameObject)Resources.Load ("Prefabs/Bullets/Punch");
		GameObject tmpSSlashObj = Instantiate (swingSlash, swingSlash.transform.position, Quaternion.identity);
		tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		//オブジェクトの親子関係
		tmpSSlashObj.transform.parent = handArmObj.transform;					//親：(当たり判定をもたせる)自身のオブジェクト

		//右か左か
		if (playerController.facingRight) {
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x+0.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		} else {
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x-0.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		}

		// The hit lasts 0.5s here, compared with 0.2s in HandArmController.
		Destroy (tmpSSlashObj, 0.5f);
	}

	//ドリル（手:2）
	private void drillSlash() {
		GameObject swordSlash = (GameObject)Resources.Load ("Prefabs/Bullets/Sword");
		GameObject tmpSSlashObj = Instantiate (swordSlash, swordSlash.transform.position, Quaternion.identity);
		tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		// オブジェクトの親子関係
		tmpSSlashObj.transform.parent = handArmObj.transform;					//親：(当たり判定をもたせる)自身のオブジェクト

		//右か左か
		if (playerController.facingRight) {
			// The drill hit sits 1.8 units ahead at arm height: with the arm at x=2 it lands at
			// 3.8 or 0.2.
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x+1.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		} else {
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x-1.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		}

		Destroy (tmpSSlashObj, 0.5f);
	}

	//剣攻撃（手:1）
	private void swordSlash() {
		GameObject swordSlash = (GameObject)Resources.Load ("Prefabs/Bullets/Sword");
		GameObject tmpSSlashObj = Instantiate (swordSlash, swordSlash.transform.position, Quaternion.identity);
		tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		// オブジェクトの親子関係
		tmpSSlashObj.transform.parent = handArmObj.transform;					//親：(当たり判定をもたせる)自身のオブジェクト

		//右か左か
		if (playerController.facingRight) {
			// Raised 2.0 and 1.8 ahead: an arm at (2,0) facing left puts the hit at (0.2,2).
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x+1.8f, handArmObj.transform.position.y+2.0f, handArmObj.transform.position.z);
		} else {
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x-1.8f, handArmObj.transform.position.y+2.0f, handArmObj.transform.position.z);
		}

		Destroy (tmpSSlashObj, 0.5f);
	}

	//銃（手:3）
	private void gunShoot() {
		//弾発射
		GameObject tmpObj = (GameObject)Resources.Load( "Prefabs/Bullets/Bullet" );
		GameObject initBulletObj = Instantiate( tmpObj, tmpObj.transform.position, Quaternion.identity );
		initBulletObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		//弾発射の方向
		if (playerController.facingRight) {
			initBulletObj.transform.position = new Vector3 (handArmObj.transform.position.x+1.2f, handArmObj.transform.position.y, handArmObj.transform.position.z);
			// The bullet gets 500 sideways and 400 upward, a slower and steeper start than
			// HandArmController's 1000 and 200.
			initBulletObj.GetComponent<Rigidbody2D>().AddForce( Vector2.right * 500 );
		} else {
			initBulletObj.transform.position = new Vector3 (handArmObj.transform.position.x-1.2f, handArmObj.transform.position.y, handArmObj.transform.position.z);
			initBulletObj.GetComponent<Rigidbody2D>().AddForce( -Vector2.right * 500 );
		}
		//少し上に持ち上げる
		initBulletObj.GetComponent<Rigidbody2D>().AddForce( Vector2.up * 400 );

		Destroy (initBulletObj, 1.5f);
	}

	/* その他のメソッド */
	//回転終了
	private void compStop() {
		// Stops every iTween tween on both objects, including the others of the same sequence.
		iTween.Stop (this.gameObject);
		iTween.Stop (handArmObj);

		//修正
		this.gameObject.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
		handArmObj.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, -35.61798f));
		// Restores the size cached in Start, undoing any ScaleTo from types 2 and 3.
		handArmObj.transform.localScale = handArmInitScale;
		// Once isRun is cleared, a still-raised attackTrigger starts a new sequence on the next
		// Update.
		isRun = false;
	}
}
