using UnityEngine;

public class LoadPointController : MonoBehaviour
{
	/// <summary>
	/// Filled in the Inspector; this class does nothing with the array itself.
	/// </summary>
	public GameObject[] loadObjs;										//ロードするオブジェクト

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
}
