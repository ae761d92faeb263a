/*
 * Makes a companion follow the player along x at its own height and collect items it touches.
 * Start finds the GameManager and the player and picks a speed from nakamaType. Update steps
 * toward the player and flips the sprite to face them. On touching an object tagged
 * "RetrieveItem", it reads a coin type from the object's name and adds that coin's value to
 * gameManager.money. It then plays a sound, shows floating value text and a circle effect, and
 * destroys the item.
 */
using UnityEngine;


public class PartnerController : MonoBehaviour
{
	public int nakamaType;

	private GameObject gameManagerObj;										//ゲームマネージャオブジェクト
	private GameManager gameManager;										//ゲームマネージャ

	private GameObject player;												//プレイヤー
	private PlayerController playerController;                          	//プレイヤーコントローラー
	private float startVectorX;
    private bool facingRight = true;										//右向きか
	private float moveSpeed = 0.5f;

    // Use this for initialization
    private void Start()
    {
		startVectorX = transform.position.x;

		gameManagerObj = GameObject.FindGameObjectWithTag("GameManager");
		// With no GameManager, gameManager stays null and the first item pickup throws at the
		// money update.
		if (gameManagerObj != null) {
			gameManager = gameManagerObj.GetComponent<GameManager>();
		}

		player = GameObject.FindGameObjectWithTag("Player");

		//モンスターの設定値
		switch(nakamaType) {
			// Any other nakamaType keeps the field's default of 0.5.
			case 0:
				moveSpeed = 0.5f;
				break;
			case 1:
				moveSpeed = 1.0f;
				break;					
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		// 敵に倒されたプレイヤーは追わない
		if (player == null) return;
		// Only x moves toward the player, and MoveTowards never overshoots. At 0.5 units/s and 60
		// frames per second, each step is about 0.0083.
		transform.position = Vector2.MoveTowards(transform.position, new Vector2(player.transform.position.x, transform.position.y), moveSpeed * Time.deltaTime);
		// When both x values are equal, the companion faces left.
		if (player.transform.position.x > transform.position.x) {
			facingRight = true;
		} else {
			facingRight = false;
		}

		// Mirrors by negating x scale, which also resets any other scale to 1.
		transform.localScale = new Vector3(facingRight ? 1 : -1, 1, 1);
	}

	// Item取得
	void OnTriggerEnter2D(Collider2D other) {
		GameObject other2 = other.GetComponent<Collider2D> ().gameObject;		//衝突した相手のゲームオブジェクト
		if (other2.tag == "RetrieveItem") {
			// The type is the text after the first '_'. For "Coin_2", itemType is 2 and the value
			// index is 1. A name with no '_' throws on index 1, and a non-numeric part throws in
			// int.Parse.
			string[] itemName = other2.name.Split ('_');
			int itemType = int.Parse(itemName [1]);

			//お金
			gameManager.money +=  Constant.COIN_TYPE_VALUE[itemType-1];

			//効果音を鳴らす
			Sound.PlaySe ("se_cash", -1, 0.7f);

			//お金取得エフェクト
			string moneyImg = "+" + Constant.COIN_TYPE_VALUE[itemType-1].ToString();
			GameObject moneyEffect = (GameObject)Resources.Load ("Prefabs/UI/ef_plus1_tailef_msg");
			// The effect prefab needs a TextMesh component for the value text to be set.
			GameObject moneyEffectObj = Instantiate (moneyEffect, other2.transform.position, Quaternion.Euler (new Vector3 (0, 0, 0)));
			moneyEffectObj.GetComponent<TextMesh>().text = moneyImg;
			Destroy (moneyEffectObj, 1.5f);

			//アイテム取得エフェクト
			GameObject CircleEfObj = (GameObject)Resources.Load ("Prefabs/Effects/iTween_CircleEffect_Item");
			GameObject circleEffectObj = Instantiate (CircleEfObj, other2.transform.position, Quaternion.Euler (new Vector3 (0, 0, 0)));
			Destroy (circleEffectObj, 0.5f);

			//お金獲得アニメーション
			iTween.MoveTo ( moneyEffectObj, iTween.Hash("y", 50.0f, "time", 0.3f, "easeType", iTween.EaseType.easeOutSine, "loopType", "none", "delay", 0.0f));
			iTween.MoveTo ( moneyEffectObj, iTween.Hash("x", -20.0f, "y", 50.0f,  "easeType", "easeInOutExpo",  "loopType", "pingPong", "delay", 0.1f));
			iTween.MoveAdd ( moneyEffectObj, iTween.Hash("y", 40f,  "easeType", "easeInOutExpo",  "loopType", "pingPong", "delay", 0.08f));
			iTween.MoveAdd ( moneyEffectObj, iTween.Hash("y", 40f,  "easeType", "easeInExpo",  "loopType", "pingPong", "delay", 0.15f));
			// Shrinks the text to 0.2 over 1.5s, the same time after which it is destroyed.
			iTween.ScaleTo (moneyEffectObj, iTween.Hash("x",0.2f,"y",0.2f,"time",1.5f, "loopType", "none"));

			//お金消去
			Destroy (other2.gameObject);
		}
	}
}
