/*
 * Shows two buttons while an object tagged Player is inside this object's 2D trigger, and hides
 * them again when it leaves.
 */
using UnityEngine;

public class BuildHomeController : MonoBehaviour {

	public GameObject btnEventObj;
	GameObject btnGoObj;

	void Start () {
		// Transform.Find with a plain name checks only direct children, so btn_Go must be one or
		// this line throws.
		btnGoObj = this.gameObject.transform.Find ("btn_Go").gameObject;
	}
	
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other){

		GameObject collidedObject = other.GetComponent<Collider2D> ().gameObject;

		if (collidedObject != null && collidedObject.tag == "Player") {
			btnEventObj.SetActive(true);
			btnGoObj.SetActive(true);
		}

	}

	void OnTriggerExit2D( Collider2D other ) {

		GameObject collidedObject = other.GetComponent<Collider2D> ().gameObject;

		if(collidedObject != null && collidedObject.tag == "Player")
		{
			btnEventObj.SetActive(false);
			btnGoObj.SetActive(false);
		}

	}
}
