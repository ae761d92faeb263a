using UnityEngine;

/// <summary>
/// Passes Enemy contacts on this child collider up to the parent's handler.
/// </summary>
public class PlayerDamageCollider : MonoBehaviour
{
	private GameObject parent;		//親
	
    // Use this for initialization
	void Start () {
		// Needs a parent; a root object throws here.
		parent = gameObject.transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Enemy") {
			if (parent) {
				// The parent must have a RedirectedOnTriggerEnter2D method, or SendMessage logs an
				// error.
				parent.SendMessage ("RedirectedOnTriggerEnter2D", col);
			}
		}
	}
}
