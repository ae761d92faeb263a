/*
 * Survives scene loads. It first loads the scene index saved under SceneNo (default 0) and saves
 * the current index whenever the app pauses.
 */
using UnityEngine;

public class ProxyScene : MonoBehaviour
{
	private void Start()
	{
		
		// シーンを遷移してもこのオブジェクトを破棄しない
		DontDestroyOnLoad(gameObject);
		
		// 保存したシーン番号のシーンを読み込む
		Application.LoadLevel(PlayerPrefs.GetInt("SceneNo", 0));
	}
	
	
	private void OnApplicationPause(bool isPause)
	{
		// 子シーンの読み込み中にポーズすると必ずエラーなのでポーズを検出したらその時のシーン番号を保存する
		if(isPause)
		{
			PlayerPrefs.SetInt("SceneNo",Application.loadedLevel);
			PlayerPrefs.Save();
		}
	}
}
