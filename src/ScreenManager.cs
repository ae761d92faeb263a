/*
 * In Awake only, stores the world rectangle of the main camera's view at screen depth 0. It is not
 * updated later, and it keeps its default when there is no main camera.
 */
using UnityEngine;

/// <summary>
/// 画面の矩形をワールド座標で持つ (メインカメラの表示範囲)
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public static ScreenManager Instance;
	public Rect screenRect;

	void Awake()
	{
		Instance = this;
		Camera cam = Camera.main;
		if (cam)
		{
			Vector3 min = cam.ScreenToWorldPoint(new Vector3(0, 0, 0));
			Vector3 max = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
			screenRect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
		}
	}
}
