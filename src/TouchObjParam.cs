/*
 * Unity component giving its game object an integer id, integer type and float value.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchObjParam : MonoBehaviour {

	#region FiledMember

	public int objectId;
	public int objectType;
	public float objectVal;

	#endregion

	#region Constructor
	#endregion

	#region MemberFunc
	
	#endregion

}
