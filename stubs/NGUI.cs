// Stand-in for NGUI (the UI library the scripts use): a small working replacement with only the
// members the scripts and the host call. Clicks and presses come from the host (StandInClick/Press).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Calls a method by name on its target, private ones included.</summary>
public class EventDelegate
{
	MonoBehaviour target;
	string methodName;
	object[] args = new object[0];
	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName, params object[] args) { Set(target, methodName); this.args = args; }
	public void Set(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
	public void Execute() { if (target) EngineLoop.Call(target, methodName, args); }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Stand-in: what NGUI does on a click of an active, enabled button.</summary>
	public static bool StandInClick(UIButton button)
	{
		if (!button.gameObject.activeInHierarchy || !button.isEnabled) return false;
		current = button;
		UICamera.lastHit = new RaycastHit { collider = button.GetComponent<Collider>() };
		try { foreach (var d in button.onClick.ToList()) d.Execute(); }
		finally { current = null; }
		return true;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	/// <summary>Stand-in: NGUI's press (or release) on a trigger.</summary>
	public static void StandInPress(UIEventTrigger trigger, bool isDown)
	{
		current = trigger;
		try { foreach (var d in (isDown ? trigger.onPress : trigger.onRelease).ToList()) d.Execute(); }
		finally { current = null; }
	}
}

public static class UICamera
{
	public static RaycastHit lastHit;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float alpha = 1f;
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
	public float fillAmount = 1f;
	public string spriteName = "";
}

public class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public float tweenFactor;
	public void ResetToBeginning() { tweenFactor = 0f; }
	public void PlayForward() { enabled = true; tweenFactor = 1f; }
}

public class TweenScale : UITweener { }

public class UIPanel : MonoBehaviour { public Vector2 clipOffset; }

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { var panel = GetComponent<UIPanel>(); if (panel) panel.clipOffset = Vector2.zero; }
}

/// <summary>Lays its active children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * i++, 0);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab);
		go.name = prefab.name;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
