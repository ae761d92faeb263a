/*
 * On each left click or tap that misses the UI, casts a ray from the camera named Main Camera2 and
 * spawns a "+ 1000" text at the hit object, destroyed after three seconds.
 */
using UnityEngine;

public class TouchObjController : MonoBehaviour {

	GameObject cam;

	void Start () {
		cam = GameObject.Find ("Main Camera2");
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {

			//UIボタンのRaycast衝突を回避
			if (UICamera.lastHit.collider != null) {
				return;
			}

			Ray ray1 = cam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit1 = new RaycastHit();
			// Physics.Raycast hits only 3D colliders, so 2D colliders are ignored here.
			if (Physics.Raycast(ray1, out hit1)) {
				//衝突判定
				GameObject hitObject = hit1.collider.gameObject;
				var value = 1000;

				//ポイントアニメーション
				var pPrefab = Resources.Load("Prefabs/Effects/Navi/PlusText") as GameObject;
				var numerator = Instantiate (
					pPrefab, 
					hitObject.transform.position, 
					Quaternion.Euler (0.0f,0.0f,0.0f)
				) as GameObject;
				numerator.GetComponent<TextMesh> ().text = "+ "+value;
				numerator.GetComponent<TextMesh> ().color = new Color(0.859f,0.157f,0.608f,1.000f);
				Destroy (numerator, 3.0f);
			}
		}
	}
}
