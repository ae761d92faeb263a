// Stand-ins for the device and the renderer: the notification plug-in opens the app's settings
// (printed), and the Bloom image effect only keeps its enabled state.
using UnityEngine;

public static class UniLocalNotification
{
	public static void OpenAppSetting() { Debug.Log("[Device] app settings opened"); }
}

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour { }
}
