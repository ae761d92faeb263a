/*
 * Unity component that keeps a prefab folder path and offers saving and loading game objects by
 * name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class NKPrefabMan : MonoBehaviour {
	
 
	#region FieldMember	
	private string prefabDir = "Prefabs/";
	#endregion			
 	
 
	#region Constructor
	 #endregion
	 
	 
	#region MemberFunc		
	public void savePrefab(GameObject gameobj, string name){
	}
	
 
	/// <summary>
	/// Logs a fixed message, then returns null.
	/// </summary>
	public GameObject loadPrefab(string name){
		Debug.Log("aaaa");				
		return null;
	}
	
	 #endregion
	
	
	
	
 
}
