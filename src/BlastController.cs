using UnityEngine;

public class BlastController : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		// Removes itself 1.5 s after spawning.
		Destroy(gameObject, 1.5f);
		Sound.PlaySe("se_shoot");
		// A camera object named exactly "Main Camera" must exist. The shake is 0.2 units for 0.2
		// s.
		GameObject game = GameObject.Find("Main Camera");
		iTween.ShakePosition (game, iTween.Hash ("x", 0.2f, "time", 0.2f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
