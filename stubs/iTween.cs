// Stand-in for iTween (the tween library the scripts use): a small working replacement. Each call
// adds a tween to the target that moves its value linearly over "time" after "delay", then sends
// "oncomplete" to "oncompletetarget" (at every loop end for looping tweens, as iTween does).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutSine, easeInOutExpo, easeOutElastic, easeOutQuad, easeOutCubic, easeInExpo }
	enum Kind { MoveTo, MoveAdd, ScaleTo, RotateBy, ShakePosition }

	Kind kind;
	Hashtable args;
	float time = 1f, delay, elapsed;
	bool isLocal, begun, loop, forward = true;
	Vector3 from, to, shakeBase;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}
	public static void MoveTo(GameObject target, Hashtable args) { Add(target, Kind.MoveTo, args); }
	public static void MoveAdd(GameObject target, Hashtable args) { Add(target, Kind.MoveAdd, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, Kind.ScaleTo, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Add(target, Kind.RotateBy, args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Add(target, Kind.ShakePosition, args); }
	public static void Stop(GameObject target) { foreach (var t in target.GetComponents<iTween>()) Destroy(t); }

	static void Add(GameObject target, Kind kind, Hashtable args)
	{
		if (!target) return;
		var t = target.AddComponent<iTween>();
		t.kind = kind; t.args = args;
		if (args.ContainsKey("time")) t.time = System.Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) t.delay = System.Convert.ToSingle(args["delay"]);
		t.isLocal = args.ContainsKey("islocal") || args.ContainsKey("isLocal") ? System.Convert.ToBoolean(args["isLocal"] ?? args["islocal"]) : false;
		t.loop = args.ContainsKey("loopType") && args["loopType"].ToString() != "none";
	}

	float F(string key, float current) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : current; }

	void Begin()
	{
		begun = true;
		Vector3 p = isLocal ? transform.localPosition : transform.position;
		switch (kind)
		{
			case Kind.MoveTo: from = p; to = new Vector3(F("x", p.x), F("y", p.y), F("z", p.z)); break;
			case Kind.MoveAdd: from = p; to = p + transform.rotation * new Vector3(F("x", 0), F("y", 0), F("z", 0)); break;
			case Kind.ScaleTo: from = transform.localScale; to = new Vector3(F("x", from.x), F("y", from.y), F("z", from.z)); break;
			case Kind.RotateBy: from = transform.localEulerAngles; to = from + new Vector3(F("x", 0), F("y", 0), F("z", 0)) * 360f; break;
			case Kind.ShakePosition: shakeBase = transform.localPosition; to = new Vector3(F("x", 0), F("y", 0), F("z", 0)); break;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) Begin();
		// Every tween here runs linearly, and any "easetype" in args is ignored. iTween instead
		// applies the named easing curve.
		float t = time <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		Apply(forward ? t : 1f - t);
		if (t < 1f) return;
		if (args.ContainsKey("oncomplete"))
		{
			var target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			if (target) target.SendMessage((string)args["oncomplete"], args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
		}
		// Any loopType other than "none" plays back and forth here. iTween replays a "loop" tween
		// from its start and reverses only for "pingPong".
		if (loop && !destroyQueued) { elapsed = delay; forward = !forward; }
		else Destroy(this);
	}

	void Apply(float t)
	{
		switch (kind)
		{
			case Kind.MoveTo:
			case Kind.MoveAdd:
				if (isLocal) transform.localPosition = Vector3.Lerp(from, to, t); else transform.position = Vector3.Lerp(from, to, t);
				break;
			case Kind.ScaleTo: transform.localScale = Vector3.Lerp(from, to, t); break;
			case Kind.RotateBy: transform.localEulerAngles = Vector3.Lerp(from, to, t); break;
			case Kind.ShakePosition:
				transform.localPosition = t >= 1f ? shakeBase : shakeBase + new Vector3(Random.Range(-to.x, to.x), Random.Range(-to.y, to.y), Random.Range(-to.z, to.z));
				break;
		}
	}
}
