/*
 * Keeps the camera at the offset from the player captured at Start by copying the player's
 * position plus that offset after each frame's updates.
 */
using UnityEngine;

public class TargetCamera : MonoBehaviour {

	public GameObject player;
	private Vector3 offset = Vector3.zero;

	void Start () {
		offset = transform.position - player.transform.position;
	}

	void LateUpdate () {
		if (player == null) return;

		Vector3 vec = transform.position;
		vec.x = player.transform.position.x + offset.x;
		vec.y = player.transform.position.y + offset.y;
		vec.z = player.transform.position.z + offset.z;
		transform.position = vec;
	}
}
