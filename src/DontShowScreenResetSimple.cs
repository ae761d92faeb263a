/*
 * Scrolls a sprite left at a constant speed. Once no camera renders it, the sprite jumps right by
 * its full width times spriteCount, so the copies tile endlessly.
 */
using UnityEngine;

public class DontShowScreenResetSimple : MonoBehaviour
{
	private Vector3 spriteSize;
	[Range(0f,10f)]
	public float speed = 10f;
	public int spriteCount = 3;

	// Use this for initialization
	void Start () {
		this.spriteSize = GetComponent<SpriteRenderer>().bounds.size;
	}

	// Update is called once per frame
	void Update () {
		transform.position += Vector3.left * (speed) * Time.deltaTime;
	}

	void OnBecameInvisible ()
	{
		//スプライトのサイズを元に移動距離を算出
		var width = this.GetComponent<SpriteRenderer>().bounds.size.x;
		this.transform.position += Vector3.right * width * this.spriteCount;
	}
}
