/*
 * Spawns short-lived attack objects (punch, sword, drill hits and a gun bullet) from prefabs
 * loaded by path, placed at this object's position and pushed left or right by the facing flag
 * read from the player's PlayerController. Start caches this object as the arm, its scale, and the
 * PlayerController of the object tagged "Player". Every spawn method reads playerController, so it
 * needs Start to have found the player first. Melee hits are parented to the arm and removed after
 * 0.2s. The bullet stays unparented, gets a one-off horizontal and upward push on its Rigidbody2D,
 * and lives 1.5s.
 */
using UnityEngine;

public class HandArmController : MonoBehaviour
{
	private GameObject player;												//プレイヤー
	private PlayerController playerController;                  			//プレイヤーコントローラ

	public bool attackTrigger;												//アタックトリガー
	public int type;                                                        //武器のタイプ

	private bool isRun;														//更新中か

	private GameObject handArmObj;											//ハンドアームオブジェクト
	private Vector3 handArmInitScale;										//ハンドアームの初期の大きさ

	// Use this for initialization
	private void Start () {
		// Cancels any iTween animation still attached to this object, so none carries on when the
		// controller starts.
		iTween.Stop(this.gameObject);

		// The arm is this object itself, so every spawn offset below is measured from this
		// transform.
		handArmObj = gameObject;
		handArmInitScale = handArmObj.transform.localScale;

		//プレイヤー取得
        player = GameObject.FindGameObjectWithTag("Player");
        // With no object tagged Player, playerController stays null and each attack method throws
        // at its facingRight check.
        if (player != null) {
            playerController = player.GetComponent<PlayerController>();
        }
	}
	
	// Update is called once per frame
	private void Update () {
		// isRun latches true on the first frame attackTrigger is raised, and Update never clears
		// it; only RunComp resets it.
		if (attackTrigger && !isRun) {
			isRun = true;
		} else if(!attackTrigger) {
		}		
	}

	/* Hand攻撃メソッド */
	//殴る（手:0）
	public void swingSlash() {
		GameObject swingSlash = (GameObject)Resources.Load ("Prefabs/Bullets/Punch");
		// The prefab's own position is used only for Instantiate and is replaced at once by the
		// arm's world position.
		GameObject tmpSSlashObj = Instantiate (swingSlash, swingSlash.transform.position, Quaternion.identity);
		tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		// オブジェクトの親子関係
		tmpSSlashObj.transform.parent = handArmObj.transform;					//親：(当たり判定をもたせる)自身のオブジェクト

		//右か左か
		if (playerController.facingRight) {
			// transform.position is world space, so the offset holds after parenting: with the arm
			// at x=3, facing right puts the punch at x=3.8 and facing left at x=2.2.
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x+0.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		} else {
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x-0.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		}

		// The hit exists for 0.2s, so it only registers contacts during that short window.
		Destroy (tmpSSlashObj, 0.2f);
	}

	//ドリル（手:2）
	public void drillSlash() {
		// Uses the same prefab path as swordSlash; the drill differs only in where the hit is
		// placed, level with the arm.
		GameObject swordSlash = (GameObject)Resources.Load ("Prefabs/Bullets/Sword");
		GameObject tmpSSlashObj = Instantiate (swordSlash, swordSlash.transform.position, Quaternion.identity);
		tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		// オブジェクトの親子関係
		tmpSSlashObj.transform.parent = handArmObj.transform;					//親：(当たり判定をもたせる)自身のオブジェクト

		//右か左か
		if (playerController.facingRight) {
			// Placed 1.8 units ahead at arm height, for example x=3 becomes 4.8 facing right or
			// 1.2 facing left.
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x+1.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		} else {
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x-1.8f, handArmObj.transform.position.y, handArmObj.transform.position.z);
		}

		Destroy (tmpSSlashObj, 0.2f);
	}

	//剣攻撃（手:1）
	public void swordSlash() {
		GameObject swordSlash = (GameObject)Resources.Load ("Prefabs/Bullets/Sword");
		GameObject tmpSSlashObj = Instantiate (swordSlash, swordSlash.transform.position, Quaternion.identity);
		tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		// オブジェクトの親子関係
		tmpSSlashObj.transform.parent = handArmObj.transform;					//親：(当たり判定をもたせる)自身のオブジェクト

		//右か左か
		if (playerController.facingRight) {
			// The sword hit is also raised by 2.0. With the arm at (3,1) facing right it lands at
			// (4.8,3).
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x+1.8f, handArmObj.transform.position.y+2.0f, handArmObj.transform.position.z);
		} else {
			tmpSSlashObj.transform.position = new Vector3 (handArmObj.transform.position.x-1.8f, handArmObj.transform.position.y+2.0f, handArmObj.transform.position.z);
		}

		Destroy (tmpSSlashObj, 0.2f);
	}

	//銃（手:3）
	public void gunShoot() {
		//弾発射
		GameObject tmpObj = (GameObject)Resources.Load( "Prefabs/Bullets/Bullet" );
		GameObject initBulletObj = Instantiate( tmpObj, tmpObj.transform.position, Quaternion.identity );
		initBulletObj.transform.position = new Vector3 (handArmObj.transform.position.x, handArmObj.transform.position.y, handArmObj.transform.position.z);
		//弾発射の方向
		if (playerController.facingRight) {
			initBulletObj.transform.position = new Vector3 (handArmObj.transform.position.x+1.2f, handArmObj.transform.position.y, handArmObj.transform.position.z);
			// The push of 1000 along x is applied once at spawn, and its sign follows facingRight.
			initBulletObj.GetComponent<Rigidbody2D>().AddForce( Vector2.right * 1000 );
		} else {
			initBulletObj.transform.position = new Vector3 (handArmObj.transform.position.x-1.2f, handArmObj.transform.position.y, handArmObj.transform.position.z);
			initBulletObj.GetComponent<Rigidbody2D>().AddForce( -Vector2.right * 1000 );
		}
		//少し上に持ち上げる
		initBulletObj.GetComponent<Rigidbody2D>().AddForce( Vector2.up * 200 );
		// A 1.5s lifetime lets the bullet travel well past the 0.2s melee hits.
		Destroy (initBulletObj, 1.5f);
	}

	/* その他のメソッド */
	//回転終了
    private void RunComp() {
		// Clearing both flags lets the next raised attackTrigger latch isRun again in Update.
		isRun = false;
		attackTrigger = false;
    }
}
