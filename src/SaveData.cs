/*
 * Holds the game's persistent state as a lazily created singleton backed by an encrypted JSON file
 * in persistentDataPath. GetJson caches the JSON text in a static field and reads and decrypts the
 * file only while that cache is empty, producing defaults when no file exists. Instance, Reload
 * and Load all build from that text, and Save serializes the instance, refreshes the cache and
 * rewrites the file. ServerSaveLoad takes JSON from elsewhere, saves it, copies its values into
 * PlayerPrefs and reloads the MainBonsai scene.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class SaveData :ISerializationCallbackReceiver  
{
	/// <summary>
	/// Cached JSON shared by every read: while it is non-empty, GetJson returns it without touching
	/// the file.
	/// </summary>
	[SerializeField] static string _jsonText = string.Empty;

	/// <summary>
	/// Created on first Instance access; ServerSaveLoad replaces it with a new object.
	/// </summary>
	private static SaveData _instance;

	public int currentSegmentId;
	public int currentSegmentOffset;
	public int currentBranchId;
	public int verticesOffset;
	public int trianglesOffset;
	public int nBranchesToAdd;
	public int jsonUtility_PREF_NAME_GROWTH_POINT = 0;
	public int jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = 0;
	public float jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS = 0.0f;
	public int jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM = 0;
	public int jsonUtility_PREF_NAME_PLAY_COUNT = 0;

	public int jsonUtility_DAILY_LOGIN_BONUS = 0;
	public int jsonUtility_DAILY_TAP_COUNT = 0;
	public int jsonUtility_DAILY_SKILL_USE_COUNT = 0;

	public float[] RandFloatP2 = new float[100];
	public float[] RandFloatP3 = new float[100];
	public float[] RandFloatP4 = new float[100];
	public float[] RandFloatP5 = new float[100];

	public System.Collections.Generic.List<float> leafGrowthBarometer = new System.Collections.Generic.List<float> ();

	public System.Collections.Generic.List<int> numberSegments = new System.Collections.Generic.List<int> ();

	public float segBottomRadius = 5.55f;
	public float segTopRadius = 0.15f;
	public float segLength = 3f;
	public int numberSegmentsAdd = 24;

	public System.Collections.Generic.List<float> curBotRadius = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> curTopRadius = new System.Collections.Generic.List<float> ();

	public System.Collections.Generic.List<float> guvsX = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> guvsY = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<int> gtriangles = new System.Collections.Generic.List<int> ();
	public System.Collections.Generic.List<int> topVertices = new System.Collections.Generic.List<int> ();
	public System.Collections.Generic.List<int> minVertex = new System.Collections.Generic.List<int> ();
	public System.Collections.Generic.List<int> maxVertex = new System.Collections.Generic.List<int> ();
	public System.Collections.Generic.List<int> minTriangle = new System.Collections.Generic.List<int> ();
	public System.Collections.Generic.List<int> maxTriangle = new System.Collections.Generic.List<int> ();

	public System.Collections.Generic.List<float> angle = new System.Collections.Generic.List<float> ();
	public float iniAngle = 15.0f;
	public System.Collections.Generic.List<float> segmentPosX = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> segmentPosY = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> segmentPosZ = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> gverticesX = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> gverticesY = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> gverticesZ = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> gnormalesX = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> gnormalesY = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> gnormalesZ = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> segmentRotX = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> segmentRotY = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> segmentRotZ = new System.Collections.Generic.List<float> ();
	public System.Collections.Generic.List<float> segmentRotW = new System.Collections.Generic.List<float> ();

	public int nbSides = 4;

	// jsonUtility用
	public string jsonUtility_PREF_NAME_HEART_POINT = "0";
	public string jsonUtility_PREF_NAME_DIA_POINT = "0";
	public string jsonUtility_PREF_NAME_PLAY_START_TIME = "0";
	public string jsonUtility_PREF_NAME_PROGRESS_TIME = "0";
	public string jsonUtility_PREF_NAME_GROWTH_POINT_TIME = "0";
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 = new int[50];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 = new int[50];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 = new int[50];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 = new int[50];
	public float[] jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = new float [3];

	// Daily用
	public string jsonUtility_DAILY_PLAY_TIME = "0";
	public int[] jsonUtility_DAILY_MISSION_STATUS = new int [10];

	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	public static SaveData Instance
	{
		// Loads only when no instance exists. Later calls return the same object, even after the
		// file changes, until Reload or ServerSaveLoad.
		get
		{
			if (_instance == null)
			{
				Load();
			}
			return _instance;
		}
	}

	/// <summary>
	/// シリアライズ前処理
	/// </summary>
	public void OnBeforeSerialize()
	{
	}

	/// <summary>
	/// シリアライズ後処理
	/// </summary>
	public void OnAfterDeserialize()
	{
	}
		
	/// <summary>
	/// SaveDataのインスタンスを最新の情報で更新する
	/// </summary>
	public void Reload()
	{
		// Overwrites this object's fields in place from the cached JSON, so references already
		// held to Instance see the new values.
		JsonUtility.FromJsonOverwrite(GetJson(), this);
	}

	/// <summary>
	/// SaveDataを取得する
	/// </summary>
	private static void Load ()
	{
		var json = GetJson();
		
		_instance = JsonUtility.FromJson<SaveData>(json);
	}

	/// <summary>
	/// セーブデータのJSON文字列を取得する
	/// </summary>
	/// <returns>JSON</returns>
	private static string GetJson()
	{
		// セーブデータに保持している場合は
		// ファイルから再取得しない
		if (!string.IsNullOrEmpty(_jsonText))
		{
			return _jsonText;
		}

		var path = GetSaveFilePath();

		// The file holds encrypted text, so it is decrypted before parsing. A missing file yields
		// JSON of a default SaveData, which is cached but not written.
		if (File.Exists(path))
		{
			// 復号文字列から取得する
			_jsonText = StringEncryptor.Decrypt(File.ReadAllText(path));
		}
		else
		{
			// セーブデータファイルが作られていない場合は
			// 新規データを作る
			_jsonText = JsonUtility.ToJson(new SaveData());
		}

		return _jsonText;
	}


	/// <summary>
	/// Returns the cached JSON, which reflects the last Save or load, not field changes on Instance
	/// made since.
	/// </summary>
	public string ServerSaveGetJson() {
		// サーバー保存用のJSONを取得
		return GetJson();
	}


	public void ServerSaveLoad(string bodyJsonString) {

		// Replaces the singleton outright; Instance.Save then writes this new object to the cache
		// and file before its values reach PlayerPrefs.
		_instance = JsonUtility.FromJson<SaveData>(bodyJsonString);

		Instance.Save ();

		//保存してあるデータをPlayerPrefsにセット
		SaveDataToPlayerPrefs();

	}

	// 保存してあるデータをPlayerPrefsにセット
	void SaveDataToPlayerPrefs()
	{
		// Reload refreshes from the cache that Save just wrote, so the values copied below are the
		// ones received.
		Instance.Reload();
		PlayerPrefs.SetString  (Constant.PREF_NAME_HEART_POINT, Instance.jsonUtility_PREF_NAME_HEART_POINT);
		PlayerPrefs.SetString  (Constant.PREF_NAME_DIA_POINT, Instance.jsonUtility_PREF_NAME_DIA_POINT);
		PlayerPrefs.SetInt    (Constant.PREF_NAME_GROWTH_POINT, Instance.jsonUtility_PREF_NAME_GROWTH_POINT);
		PlayerPrefs.SetInt    (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, Instance.jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD);
		PlayerPrefs.SetString (Constant.PREF_NAME_PLAY_START_TIME, Instance.jsonUtility_PREF_NAME_PLAY_START_TIME);
		PlayerPrefs.SetString (Constant.PREF_NAME_PROGRESS_TIME, Instance.jsonUtility_PREF_NAME_PROGRESS_TIME);
		PlayerPrefs.SetString (Constant.PREF_NAME_GROWTH_POINT_TIME, Instance.jsonUtility_PREF_NAME_GROWTH_POINT_TIME);

		// Keys are the prefix plus type number, underscore and slot, e.g. type 2 slot 7 gives the
		// PREF_NAME_ITEMS_TYPE_VAL value followed by "2_7". Each type copies slots 0 to 24 of its
		// 50-slot array.
		for(int i = 1;i <= 4;i ++){
			if (i == 1) {
				for(int j = 0;j < 25;j ++){
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL+i.ToString()+"_"+j.ToString(), Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [j]);
				}
			} else if (i == 2) {
				for(int j = 0;j < 25;j ++){
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL+i.ToString()+"_"+j.ToString(), Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [j]);
				}
			} else if (i == 3) {
				for(int j = 0;j < 25;j ++){
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL+i.ToString()+"_"+j.ToString(), Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [j]);
				}
			} else if (i == 4) {
				for(int j = 0;j < 25;j ++){
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL+i.ToString()+"_"+j.ToString(), Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 [j]);
				}
			}
		}

		for(int i = 0;i < 3;i ++){
			// Skill keys end with the index and an underscore, e.g. index 1 gives the prefix
			// followed by "1_".
			PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS+i.ToString()+"_", Instance.jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS[i]);
		}
		PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, Instance.jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS);

		PlayerPrefs.SetInt    (Constant.PREF_NAME_TUTORIAL_PAGE_NUM, Instance.jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM);

		PlayerPrefs.SetInt    (Constant.PREF_NAME_PLAY_COUNT, Instance.jsonUtility_PREF_NAME_PLAY_COUNT);

		PlayerPrefs.Save();

		// Restores normal time flow before the scene reloads, since timeScale carries over and the
		// new scene would otherwise start paused or slowed.
		Time.timeScale = 1;
		Application.LoadLevel ("MainBonsai");
	}



	/// <summary>
	/// SaveDataを保存する
	/// </summary>
	public void Save()
	{
		// SaveDataをシリアライズしたデータを暗号化する
		_jsonText = JsonUtility.ToJson(this);

		File.WriteAllText(GetSaveFilePath(), _jsonText);

		// WriteAllText replaces the whole file, so after Save the file holds the encrypted text
		// that GetJson decrypts.
		File.WriteAllText(GetSaveFilePath(), StringEncryptor.Encrypt(_jsonText));
	}

	/// <summary>
	/// SaveDataを削除する
	/// 　ゲーム学習の取り消し
	/// </summary>
	public void Delete()
	{
		// Resets only the cache and this object to defaults. The file keeps the old data until
		// Save, while later GetJson calls return these defaults from the cache.
		_jsonText = JsonUtility.ToJson(new SaveData());
		Reload();
	}

	/// <summary>
	/// セーブデータファイルのフルパスを取得する
	/// </summary>
	/// <returns>セーブデータファイルのフルパス</returns>
	private static string GetSaveFilePath()
	{
		return Application.persistentDataPath + "/binS";
	}
}
