/*
 * Animates an object each frame according to type. Types 0 and 4 move it up or down, 1 and 5 move
 * it right or left, 2 spins it, and 6 and 7 stretch its scale in y or x, always from values Start
 * captured. Type 3 does nothing.
 */
using UnityEngine;

public class obj2dAnimation : MonoBehaviour
{
	public int type;
	
	public float duration = 1.0f;  // 1往復する秒数
	public float speed = 1.0f;
	
	private float initPosX;
	private float initPosY;

    // Use this for initialization
    private void Start()
    {
		// For the scale types, the initPos fields hold the starting scale instead of the position.
		if (type >= 6) {
			initPosX = transform.localScale.x;
			initPosY = transform.localScale.y;
		} else {
			initPosX = transform.position.x;
			initPosY = transform.position.y;
		}
	}

    // Update is called once per frame
    private void Update()
    {
		//上下運動
		if (type == 0) {
			// PingPong runs 0..duration and back; with speed 1 and duration 1, at time 1.5 the
			// offset is 0.5.
			transform.position = new Vector2( transform.position.x, initPosY + Mathf.PingPong(Time.time * speed, duration ));
		}
		//左右運動
		else if (type == 1) {
			transform.position = new Vector2( initPosX + Mathf.PingPong(Time.time * speed, duration ), transform.position.y);		
		}
		//回転
		else if (type == 2) {
			// Spins at speed degrees per second around z.
			transform.Rotate(0f, 0f, speed * Time.deltaTime);
		}
		else if (type == 3) {
		}
		//逆上下運動
		else if (type == 4) {
			transform.position = new Vector2( transform.position.x, initPosY - Mathf.PingPong(Time.time * speed, duration ));		
		}
		//逆左右運動
		else if (type == 5) {
			transform.position = new Vector2( initPosX - Mathf.PingPong(Time.time * speed, duration ), transform.position.y);		
		}
		//拡大縮小（上）
		else if (type == 6) {
			transform.localScale = new Vector3( initPosX, initPosY + Mathf.PingPong(Time.time * speed, duration ), transform.localScale.z);		
		}
		//拡大縮小（横）
		else if (type == 7) {
			transform.localScale = new Vector3( initPosX + Mathf.PingPong(Time.time * speed, duration ), initPosY, transform.localScale.z);
		}
	}

	//遅延して上下運動
	private void delayAnimation() {
		// Applies the type 0 offset once for each call.
		transform.position = new Vector2( transform.position.x, initPosY + Mathf.PingPong(Time.time * speed, duration ));			
	}
}
