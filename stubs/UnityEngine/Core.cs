// Stand-in for the Unity engine (UnityEngine): the object model, components and the frame loop,
// written from what the game's scripts call. Not Unity's code; just enough for the scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public class Object
	{
		string objName = "";
		internal bool destroyed;
		internal bool destroyQueued;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t <= 0f) { obj.destroyQueued = true; EngineLoop.destroyQueue.Add(obj); }
			else EngineLoop.timedDestroys.Add((obj, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Only a GameObject or Component can be copied in this stub; any other Object fails
			// the cast. Unity can also instantiate assets such as ScriptableObjects.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy(src, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			EngineLoop.Awaken(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag };
			go.activeSelfField = src.activeSelfField;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go; map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = go; go.components.Add(nc); map[c] = nc;
			}
			foreach (Transform child in src.transform)
				CopyHierarchy(child.gameObject, map).transform.SetParentLocal(go.transform);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (JsonUtility.IsSerialized(f) || f.DeclaringType.Assembly == typeof(Object).Assembly)
						f.SetValue(to, CopyValue(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		internal static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (v.GetType().IsSerializable && !(v is Delegate))
			{
				var n = Activator.CreateInstance(v.GetType(), true);
				foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		public string tag = "Untagged";
		readonly Transform ownTransform;
		public Transform transform { get { if (destroyed) throw new MissingReferenceException(name + " is destroyed"); return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform { go = this };
			components.Add(ownTransform);
			if (EngineLoop.loadingAsset) isAsset = true; else EngineLoop.objects.Add(this);
		}

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return activeSelfField && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			activeSelfField = value;
			// Activating only runs Awake on behaviours not yet awoken, and deactivating calls
			// nothing. Unity also sends OnEnable and OnDisable.
			if (value) EngineLoop.Awaken(this);
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			EngineLoop.Awaken(this);
			return c;
		}
		public void SendMessage(string methodName, object value = null)
		{
			// Nothing happens when no component has the method. Unity's default RequireReceiver
			// logs an error in that case.
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
				EngineLoop.Call(c, methodName, value);
		}

		/// <summary>
		/// Matches whole names only. Unity also accepts a path through the hierarchy separated by
		/// '/'.
		/// </summary>
		public static GameObject Find(string name) { return EngineLoop.Active().FirstOrDefault(g => g.name == name); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.Active().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineLoop.Active().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { EngineLoop.invokes.Add((this, methodName, Time.time + time)); }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.Start(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { internal bool done; internal MonoBehaviour owner; internal Stack<IEnumerator> stack = new Stack<IEnumerator>(); internal object waitFor; }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing here, whereas Unity draws the sphere in the Scene view.
		/// </summary>
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>
	/// Stand-in only: Unity runs its player loop itself. The host calls RunFrame once a frame and
	/// builds scenes through SceneBuilder when a level is loaded.
	/// </summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static bool loadingAsset;
		static bool loadingScene;
		public static string[] SceneNames = new string[0];
		public static Action<string> SceneBuilder;
		internal static string pendingLevel;
		internal static int loadedLevel;

		internal static IEnumerable<GameObject> Active() { return objects.Where(g => g.activeInHierarchy).ToList(); }
		/// <summary>Every object of the loaded scenes, inactive ones included.</summary>
		public static List<GameObject> AllObjects() { return objects.ToList(); }

		/// <summary>Clears every object and timer, as at a fresh start of the player.</summary>
		public static void Reset()
		{
			objects.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); invokes.Clear(); coroutines.Clear(); touching.Clear();
			pendingLevel = null; Time.time = 0; Time.realtimeSinceStartup = 0; Time.timeScale = 1f; Time.deltaTime = 0;
			Input.Clear(); Resources.cache.Clear();
		}

		/// <summary>Loads a scene now: the objects not kept are destroyed, the host builds the new ones, then Awake runs on them.</summary>
		public static void LoadScene(string name)
		{
			foreach (var g in objects.Where(g => !g.transform.root.gameObject.keepOnLoad).ToList()) DestroyNow(g);
			loadedLevel = Math.Max(0, Array.IndexOf(SceneNames, name));
			loadingScene = true;
			SceneBuilder?.Invoke(name);
			loadingScene = false;
			foreach (var g in objects.ToList()) if (g.transform.parent == null) Awaken(g);
		}

		internal static void Awaken(GameObject go)
		{
			if (loadingScene || go.isAsset || !go.activeInHierarchy) return;
			foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
				if (!c.awoken && !c.destroyed) { c.awoken = true; Call(c, "Awake"); }
			foreach (Transform child in go.transform) Awaken(child.gameObject);
		}

		public static void RunFrame(float deltaTime)
		{
			// FixedUpdate is never called in this loop, unlike Unity's player loop.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			var behaviours = Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours) if (!b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake"); }
			foreach (var b in behaviours) if (!b.started && b.enabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (inv.owner) Call(inv.owner, inv.method);
			}
			foreach (var b in behaviours) if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed && !b.destroyQueued) Call(b, "Update");
			Physics2DStep();
			foreach (var co in coroutines.ToList()) Step(co);
			foreach (var b in behaviours) if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "LateUpdate");
			foreach (var td in timedDestroys.Where(d => d.at <= Time.time).ToList()) { timedDestroys.Remove(td); DestroyNow(td.obj); }
			foreach (var o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
			if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadScene(l); }
		}

		static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.Cast<Transform>().ToList()) DestroyNow(child.gameObject);
				foreach (var c in g.components) c.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component c) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		static void Physics2DStep()
		{
			var active = Active().ToList();
			foreach (var rb in active.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
				rb.Step(Time.deltaTime);
			// a sprite that leaves the main camera's view gets OnBecameInvisible, as a renderer does
			var cam = Camera.main;
			// Only the main camera counts, and only when it is orthographic, and OnBecameVisible
			// is never sent. In Unity, any camera counts and both messages are sent.
			if (cam && cam.orthographic)
			{
				var view = new Bounds(cam.transform.position, new Vector3(cam.orthographicSize * 2f * Screen.width / Screen.height, cam.orthographicSize * 2f, 1e6f));
				foreach (var sr in active.Select(g => g.GetComponent<SpriteRenderer>()).Where(r => r != null).ToList())
				{
					bool visible = sr.bounds.Intersects(view);
					if (sr.wasVisible && !visible) sr.gameObject.SendMessage("OnBecameInvisible");
					sr.wasVisible = visible;
				}
			}
			var cols = active.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					var a = cols[i]; var b = cols[j];
					// Any two enabled Collider2D whose bounds overlap exchange OnTriggerEnter2D
					// and OnTriggerExit2D, with no OnTriggerStay2D. There is no check of
					// isTrigger, Rigidbody2D or layers, whereas Unity needs a trigger collider and
					// a Rigidbody2D on at least one side.
					bool now = a.bounds.Intersects(b.bounds), was = touching.Contains((a, b));
					if (now == was) continue;
					if (now) touching.Add((a, b)); else touching.Remove((a, b));
					string msg = now ? "OnTriggerEnter2D" : "OnTriggerExit2D";
					if (a) a.gameObject.SendMessage(msg, b);
					if (b) b.gameObject.SendMessage(msg, a);
				}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); return; }
			try { Resume(co); }
			catch (Exception ex) { co.done = true; coroutines.Remove(co); LogException(ex); }
		}

		static void LogException(Exception ex)
		{
			Debug.Log("[Exception] " + ex.GetType().Name + ": " + ex.Message + " " + (ex.StackTrace ?? "").Split('\n')[0].Trim());
		}

		static void Resume(Coroutine co)
		{
			switch (co.waitFor)
			{
				case float until when until > Time.time: return;
				case Coroutine inner when !inner.done: return;
				case WWW www: www.WaitUntilDone(); break;
			}
			co.waitFor = null;
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.waitFor = Time.time + w.seconds;
				else co.waitFor = y;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static void Call(object target, string method, params object[] args)
		{
			var type = target.GetType();
			if (!methodCache.TryGetValue((type, method), out var found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null; t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == method));
				methodCache[(type, method)] = found = list.ToArray();
			}
			if (args.Length == 1 && args[0] == null) args = new object[0];
			foreach (var m in found)
			{
				var ps = m.GetParameters();
				if (ps.Length < args.Length) continue;
				var full = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) full[i] = i < args.Length ? args[i] : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
				// as in Unity, an exception in a script is logged and the frame goes on
				try { var r = m.Invoke(target, full); if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e); }
				catch (TargetInvocationException ex) { LogException(ex.InnerException); }
				return;
			}
		}
	}
}
