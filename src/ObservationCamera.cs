/*
 * While isAutoRotate is set, spins the parent, and so this camera, 10 degrees per scaled second
 * about its Y axis. On request, tweens the local z to cameraMaxZoomOut with iTween.
 */
using UnityEngine;

/// <summary>
/// 観察カメラ: 親 (ステージ中心) の周りを自動回転し、ズームアウト上限までローカルZを移動する
/// </summary>
public class ObservationCamera : MonoBehaviour
{
	public float cameraMaxZoomOut = -28.0F;
	public bool isAutoRotate = false;
	const float AUTO_ROTATE_SPEED = 10.0F;

	public void ZoomOutEvent(float time, string easeType)
	{
		iTween.MoveTo(gameObject, iTween.Hash("z", cameraMaxZoomOut, "isLocal", true, "easeType", easeType, "time", time));
	}

	void Update()
	{
		if (isAutoRotate && transform.parent)
		{
			transform.parent.Rotate(new Vector3(0, AUTO_ROTATE_SPEED * Time.deltaTime, 0));
		}
	}
}
