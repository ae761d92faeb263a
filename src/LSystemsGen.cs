/*
 * Rebuilds an object from the LSystemB prefab whenever its segment count rises, and defines a
 * serializable state model plus PlayerPrefs helpers. growthEvent snapshots the live object,
 * advances or sets numberSegmentsAdd capped at 30 and stores it. Only when that count went up does
 * it destroy each active object tagged Bonsai and call Gen, which loads saved data into a fresh
 * instance and initialises it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class LSystemsGen : MonoBehaviour
{
	public bool lSysGenDebugFlg = false;

	GameObject instace;
	/// <summary>
	/// Used by the next Gen only and then reset to zero; growthEvent sets it when an explicit count
	/// is passed.
	/// </summary>
	float sleepDiffTime = 0.0f;
	int beforeNumberSegmentsAdd;
	public int numberSegmentsAdd = 1;

	string output = string.Empty;

	void Start()
	{
	}

	void Gen()
	{
		var obj = Resources.Load("Prefabs/Bonsai/Gen/LSystemB") as GameObject;
		instace = Instantiate(obj, obj.transform.position, Quaternion.identity);
		instace.name = "LSystemGenObj";
		// Order matters: the count is written after SerializableDataLoad and before LSysInit, so
		// initialisation runs with this controller's numberSegmentsAdd.
		instace.GetComponent<LSystemsB>().SerializableDataLoad ();
		instace.GetComponent<LSystemsB>().read.numberSegmentsAdd = numberSegmentsAdd;
		instace.GetComponent<LSystemsB>().LSysInit(sleepDiffTime);
		sleepDiffTime = 0.0f;
		instace.transform.parent = this.gameObject.transform;
		Vector3 parentScl = this.gameObject.transform.localScale;
		// Set after parenting, so it is relative to the parent: a parent localScale of (1,1,1)
		// gives the child 0.8 on each axis.
		instace.transform.localScale = parentScl * 0.8f;
		instace.transform.position = this.gameObject.transform.position;

		// Needs a TextMesh on this object, and numberSegments must hold an entry at
		// currentBranchId or the index throws.
		if(lSysGenDebugFlg){
			string logTxt = "\n\n\n\n"
				+"numberSegmentsAdd:" + instace.GetComponent<LSystemsB>().read.numberSegmentsAdd.ToString() + "\n"
				+"currentBranchId:" + instace.GetComponent<LSystemsB>().read.currentBranchId.ToString() + "\n"
				+"numberSegment[currentBranchId]:" + instace.GetComponent<LSystemsB>().read.numberSegments[instace.GetComponent<LSystemsB>().read.currentBranchId].ToString();
			this.gameObject.GetComponent<TextMesh>().text = logTxt;
		}
	}

	void SeedGen()
	{
		for (int i = 0; i < 100; i++)
		{
			float r = Random.Range(0.0f, 1.0f);
			output += "," + r.ToString();
		}
	}

	/// <summary>
	/// Sets one leafGrowthBarometer entry on the live object, so objectId must be a valid index.
	/// Does nothing before the first Gen or once that object is destroyed.
	/// </summary>
	public void senteiEvent(int objectId, float setVal) {
		if (instace) {
			instace.GetComponent<LSystemsB>().read.leafGrowthBarometer[objectId] = setVal;
		}
	}

	//inspectorからのボタンイベント
	public void growthEvent(int setNumberSegmentsAdd=0, float setSleepDiffTime=0.0f ) {

		if (instace) {
			instace.GetComponent<LSystemsB> ().SerializableDataSave (1);
		}

		// Zero means one step, e.g. 12 becomes 13. Otherwise the given count replaces the current
		// one only while that is below 30, and the sleep time is kept for the next Gen.
		if(setNumberSegmentsAdd==0){//通常の成長
			numberSegmentsAdd++;
		} else {
			sleepDiffTime = setSleepDiffTime;
			if (numberSegmentsAdd < 30) {
				numberSegmentsAdd = setNumberSegmentsAdd;
			}
		}

		//numberSegmentsAddの上限値
		if (numberSegmentsAdd > 30) {
			// Cap at 30: stepping from 30 gives 31, which ends as 30, as does an explicit 45.
			numberSegmentsAdd = 30;
		}


		PlayerPrefs.SetInt (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, numberSegmentsAdd);
		PlayerPrefs.Save ();

		// 新しい値がセットされている時だけ、オブジェクトを新たに生成し直す(オブジェクト生成処理は重いので)
		if (numberSegmentsAdd > beforeNumberSegmentsAdd) {

			// beforeNumberSegmentsAdd starts at 0, so the first call rebuilds. After that, 29 to
			// 30 rebuilds and 30 to the capped 30 does not. Setting 5 after 12 keeps the old
			// object but records 5, so a later 6 rebuilds. Destroy takes effect at frame end,
			// after Gen has run.
			var bonsaiObjs = GameObject.FindGameObjectsWithTag ("Bonsai");
			foreach (GameObject obj in bonsaiObjs) {
				GameObject.Destroy (obj);
			}

			Gen ();
		}
		beforeNumberSegmentsAdd = numberSegmentsAdd;
	}

	void Update()
	{
		if (Input.GetKeyDown("space"))
			print("space key was pressed");
	}
}

/// <summary>
/// Serializable state container: counters, four 100-entry float tables, per-branch lists, game
/// values under jsonUtility_ names, and vectors and rotations split into separate X, Y, Z (and W)
/// float lists.
/// </summary>
[System.Serializable]
public class LSystemsModel {

	public int currentSegmentId;
	public int currentSegmentOffset;
	public int currentBranchId;
	public int verticesOffset;
	public int nBranchesToAdd;
	public float[] RandFloatP2 = new float[100];
	public float[] RandFloatP3 = new float[100];
	public float[] RandFloatP4 = new float[100];
	public float[] RandFloatP5 = new float[100];

	public List<float> leafGrowthBarometer = new List<float>();

	public List<int> numberSegments = new List<int>();

	public float segBottomRadius = 8.55f;
	public float segTopRadius = 0.15f;
	public float segLength = 10.0f;
	public int numberSegmentsAdd = 1;

	public List<float> curBotRadius = new List<float> ();
	public List<float> curTopRadius = new List<float> ();

	public List<float> guvsX = new List<float>();
	public List<float> guvsY = new List<float>();
	public List<int> gtriangles = new List<int>();
	public List<int> topVertices = new List<int>();
	public List<int> minVertex = new List<int>();
	public List<int> maxVertex = new List<int>();
	public List<int> minTriangle = new List<int>();
	public List<int> maxTriangle = new List<int>();
	public int trianglesOffset = 10000;

	public List<float> angle = new List<float> ();
	public float iniAngle = 15.0f;
	public List<float> segmentPosX = new List<float>();
	public List<float> segmentPosY = new List<float>();
	public List<float> segmentPosZ = new List<float>();
	public List<float> gverticesX = new List<float>();
	public List<float> gverticesY = new List<float>();
	public List<float> gverticesZ = new List<float>();
	public List<float> gnormalesX = new List<float>();
	public List<float> gnormalesY = new List<float>();
	public List<float> gnormalesZ = new List<float>();
	public List<float> segmentRotX = new List<float>();
	public List<float> segmentRotY = new List<float>();
	public List<float> segmentRotZ = new List<float>();
	public List<float> segmentRotW = new List<float>();

	public int nbSides = 4;

	// jsonUtility用
	public string jsonUtility_PREF_NAME_HEART_POINT = "0";
	public string jsonUtility_PREF_NAME_DIA_POINT = "0";
	public int jsonUtility_PREF_NAME_GROWTH_POINT = 0;
	public int jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = 0;
	public string jsonUtility_PREF_NAME_PLAY_START_TIME = "0";
	public string jsonUtility_PREF_NAME_PROGRESS_TIME = "0";
	public string jsonUtility_PREF_NAME_GROWTH_POINT_TIME = "0";
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 = new int[50];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 = new int[50];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 = new int[50];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 = new int[50];
	public float[] jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = new float[3];
	public float jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS = 0.0f;
	public int jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM = 0;
	public int jsonUtility_PREF_NAME_PLAY_COUNT = 0;

}

/// <summary>
/// Stores lists and dictionaries in PlayerPrefs as Base64 text of BinaryFormatter bytes, so element
/// types must be serializable. Neither save method calls PlayerPrefs.Save.
/// </summary>
public static class PlayerPrefsUtility {
	public static void SaveList<T> (string key, List<T> value) {
		string data = Serialize (value);
		PlayerPrefs.SetString (key, data);
	}

	public static void SaveDict<Key, Value> (string key, Dictionary<Key, Value> value) {
		string data = Serialize (value);
		PlayerPrefs.SetString (key, data);
	}

	/// <summary>
	/// An unsaved key yields an empty list; a stored value that is not Base64 or not a
	/// List&lt;T&gt; throws in Deserialize.
	/// </summary>
	public static List<T> LoadList<T> (string key) {

		if (PlayerPrefs.HasKey (key)) {
			string data = PlayerPrefs.GetString (key);
			return Deserialize<List<T>> (data);
		}

		return new List<T>();
	}

	public static Dictionary<Key, Value> LoadDict<Key, Value> (string key) {

		if (PlayerPrefs.HasKey (key)) {
			string data = PlayerPrefs.GetString (key);
			return Deserialize<Dictionary<Key, Value>> (data);
		}

		return new Dictionary<Key, Value>();
	}

	private static string Serialize<T> (T obj) {
		BinaryFormatter bf = new BinaryFormatter ();
		MemoryStream ms = new MemoryStream ();

		bf.Serialize (ms, obj);

		return (System.Convert.ToBase64String (ms.GetBuffer ()));
	}

	private static T Deserialize<T> (string str) {
		BinaryFormatter bf = new BinaryFormatter ();

		byte[] byteData = System.Convert.FromBase64String (str);

		MemoryStream ms = new MemoryStream (byteData);

		return (T)(bf.Deserialize (ms));
	}
}
