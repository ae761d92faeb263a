/*
 * Scrolls a background sprite opposite to the player's Rigidbody2D velocity. It wraps the sprite
 * right once its right edge is left of the screen width held by ScreenManager. Horizontal movement
 * scales the player's x velocity by speed. Vertical drift is one twentieth of the y velocity.
 */
using UnityEngine;

public class DontShowScreenReset : MonoBehaviour {
	private Vector3 spriteSize;
	public float speed = 10;
	public int spriteCount = 3;
	public GameObject player;
	private float darkColorFrame;

	// Use this for initialization
	void Start () {
		this.spriteSize = GetComponent<SpriteRenderer>().bounds.size;
	}

	// Update is called once per frame
	void Update () {
		// Until player is assigned, the sprite stays still.
		if (player == null) return;
		transform.localPosition += Vector3.left * (player.GetComponent<Rigidbody2D> ().velocity.x * speed) * Time.deltaTime;
		if (player.GetComponent<Rigidbody2D> ().velocity.y > 0) {
			// In both branches the sprite moves against the player's vertical velocity, by one
			// twentieth of it per second.
			transform.localPosition += Vector3.down * (player.GetComponent<Rigidbody2D> ().velocity.y / 20) * Time.deltaTime;
		} else {
			transform.localPosition -= Vector3.up * (player.GetComponent<Rigidbody2D> ().velocity.y / 20) * Time.deltaTime;
		}

		//画像の端まで来たら戻す。
		var position = (this.transform.localPosition + this.spriteSize / 2).x;
		if (position < ScreenManager.Instance.screenRect.width) {
			this.OnBecameInvisibleX ();
		}
	}
	/// <summary>
	/// X軸背景位置調整
	/// </summary>
	void OnBecameInvisibleX ()
	{
		//スプライトのサイズを元に移動距離を算出
		var width = this.GetComponent<SpriteRenderer>().bounds.size.x / 2;
		// Shifts by half the width times spriteCount, e.g. width 20 and spriteCount 3 move it 30
		// units right.
		this.transform.localPosition += Vector3.right * width * this.spriteCount;
	}
	/// <summary>
	/// Y軸背景位置調整
	/// </summary>
	void OnBecameInvisibleY (bool DownFlg = false)
	{
		if (DownFlg) {
			//スプライトのサイズを元に移動距離を算出
			var height = this.GetComponent<SpriteRenderer>().bounds.size.y / 2;
			this.transform.localPosition += Vector3.up * height * this.spriteCount;
		} else {
			//スプライトのサイズを元に移動距離を算出
			var height = this.GetComponent<SpriteRenderer>().bounds.size.y / 2;
			this.transform.localPosition -= Vector3.down * height * this.spriteCount;
		}
	}
}
