// Stand-in for the Unity engine: PlayerPrefs, JsonUtility, Application, Resources, Input, cameras,
// physics queries, 2D bodies, renderers, audio and WWW, written from what the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Imitates a small part of Unity on plain .NET. PlayerPrefs is a dictionary store, read lazily
	/// from a JSON file in the data folder and rewritten on Save. JsonUtility maps serializable
	/// fields through System.Text.Json. Resources reads text and prefab files that sit next to the
	/// program, and Input holds what the host last set until the frame ends.
	/// </summary>
	public class PlayerPrefsException : Exception { public PlayerPrefsException(string message) : base(message) { } }
	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	/// <summary>Kept in PlayerPrefs.json in the data folder; Save writes it, the next start reads it.</summary>
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints = new(); public Dictionary<string, float> floats = new(); public Dictionary<string, string> strings = new(); }
		static Store store;
		static string loadedFrom;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
		public static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Store S
		{
			get
			{
				if (store == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
				}
				return store;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; }
		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
		public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(S, options)); }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);
		static IEnumerable<FieldInfo> Fields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(IsSerialized);

		public static string ToJson(object obj)
		{
			(obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
			var node = new JsonObject();
			// Values inside a field go through System.Text.Json, so nested public properties and
			// dictionaries are written and nested private SerializeField fields are not, unlike
			// Unity, which writes only serializable fields at every level.
			foreach (var f in Fields(obj.GetType())) node[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType, options);
			return node.ToJsonString();
		}
		public static T FromJson<T>(string json)
		{
			object o = Activator.CreateInstance(typeof(T), true);
			FromJsonOverwrite(json, o);
			return (T)o;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			var node = JsonNode.Parse(json) as JsonObject ?? throw new ArgumentException("JSON parse error: not an object");
			foreach (var f in Fields(objectToOverwrite.GetType()))
				if (node.TryGetPropertyValue(f.Name, out var v) && v != null) f.SetValue(objectToOverwrite, v.Deserialize(f.FieldType, options));
			(objectToOverwrite as ISerializationCallbackReceiver)?.OnAfterDeserialize();
		}
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int width = 720, height = 1280;
	}

	public static class SystemInfo { public static bool supportsVibration => false; }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(Material source) { if (source != null) foreach (var kv in source.colors) colors[kv.Key] = kv.Value; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientSkyColor = Color.gray;
	}

	public static class Application
	{
		static string dataPath = Environment.GetEnvironmentVariable("BONSAI_DATA_DIR") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "bonsai");
		/// <summary>The data folder (setting BONSAI_DATA_DIR); the setter is the stand-in's, for hosts and tests.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
		public static int targetFrameRate = -1;
		public static int loadedLevel => EngineLoop.loadedLevel;
		public static void LoadLevel(string name) { Debug.Log("[Application] LoadLevel " + name); EngineLoop.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(EngineLoop.SceneNames[index]); }
		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
		public static void Quit() { Debug.Log("[Application] Quit"); }
	}

	public class TextAsset : Object { public string text = ""; }

	/// <summary>Prefabs are plain files (Resources/PATH.prefab): a line an object, two spaces of indent
	/// a level: "Name #Tag @x,y,z : Component field=value". Anything else is a blank placeholder.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) => File.Exists(Path.Combine(Root, path + ".txt")) ? Load<TextAsset>(path) : Load<GameObject>(path);
		/// <summary>
		/// A missing file for any type but TextAsset still gives a new object here, either a blank
		/// GameObject or a fresh instance, whereas Unity returns null for a path with no asset.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string key = typeof(T).Name + ":" + path;
			if (cache.TryGetValue(key, out var hit)) return hit as T;
			string last = path.Split('/').Last();
			Object result;
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(Root, path + ".txt");
				result = File.Exists(file) ? new TextAsset { name = last, text = File.ReadAllText(file) } : null;
			}
			else if (typeof(T) == typeof(GameObject))
			{
				string file = Path.Combine(Root, path + ".prefab");
				EngineLoop.loadingAsset = true;
				try { result = File.Exists(file) ? ParsePrefab(File.ReadAllLines(file)) : new GameObject(last); }
				finally { EngineLoop.loadingAsset = false; }
			}
			else result = (Object)Activator.CreateInstance(typeof(T), true);
			if (result != null && !(result is GameObject)) result.name = last;
			return (T)(cache[key] = result);
		}

		static GameObject ParsePrefab(string[] lines)
		{
			var stack = new List<GameObject>();
			foreach (var raw in lines)
			{
				if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("//")) continue;
				int depth = (raw.Length - raw.TrimStart().Length) / 2;
				string[] halves = raw.Trim().Split(new[] { " : " }, 2, StringSplitOptions.None);
				string[] head = halves[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				var go = new GameObject(head[0]);
				foreach (var h in head.Skip(1))
				{
					if (h[0] == '#') go.tag = h.Substring(1);
					else if (h[0] == '@') go.transform.localPosition = (Vector3)ParseValue(typeof(Vector3), h.Substring(1));
					else if (h[0] == '%') go.transform.localScale = (Vector3)ParseValue(typeof(Vector3), h.Substring(1));
					else if (h == "!") go.activeSelfField = false;
				}
				Component current = null;
				if (halves.Length > 1)
					foreach (var tok in halves[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
					{
						int eq = tok.IndexOf('=');
						if (eq < 0) { current = go.AddComponent(FindType(tok)); continue; }
						var f = current.GetType().GetField(tok.Substring(0, eq), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						f.SetValue(current, ParseValue(f.FieldType, tok.Substring(eq + 1).Replace('_', ' ')));
					}
				if (depth > 0) go.transform.SetParentLocal(stack[depth - 1].transform);
				if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(go);
			}
			return stack[0];
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (!types.TryGetValue(name, out var t))
				types[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
					.First(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			return t;
		}

		static object ParseValue(Type t, string s)
		{
			var inv = CultureInfo.InvariantCulture;
			if (t == typeof(Vector3) || t == typeof(Vector2))
			{
				var p = s.Split(',').Select(v => float.Parse(v, inv)).ToArray();
				var v3 = new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
				return t == typeof(Vector3) ? (object)v3 : (Vector2)v3;
			}
			if (t == typeof(string)) return s;
			return Convert.ChangeType(s, t, inv);
		}
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	/// <summary>Input as the host last set it (the Stand-in methods); one frame at a time.</summary>
	public static class Input
	{
		static bool held, down, up;
		static Vector3 mouse;
		static float h, v;
		static readonly HashSet<string> keys = new HashSet<string>();
		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		/// <summary>
		/// Any other axis name gives 0 here, while Unity throws an ArgumentException for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? h : axisName == "Vertical" ? v : 0f;
		/// <summary>
		/// A key counts only in the frame the host sent it, because EndFrame clears the set, so
		/// GetKey and GetKeyDown agree here; in Unity, GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key.ToString().ToLowerInvariant());
		public static bool GetKeyDown(KeyCode key) => GetKey(key);
		public static bool GetKeyDown(string name) => keys.Contains(name.ToLowerInvariant());

		public static void StandInTouch(Vector3 position, bool isDown, bool isHeld, bool isUp) { mouse = position; down = isDown; held = isHeld; up = isUp; }
		public static void StandInKey(string name) { keys.Add(name.ToLowerInvariant()); }
		public static void StandInAxes(float horizontal, float vertical) { h = horizontal; v = vertical; }
		internal static void EndFrame() { down = false; up = false; keys.Clear(); }
		internal static void Clear() { EndFrame(); held = false; h = v = 0; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	/// <summary>A box collider around the object's position (size times its scale).</summary>
	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;
		public Bounds bounds => new Bounds(transform.position, Abs(Vector3.Scale(size, transform.lossyScale)));
		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public static class Physics
	{
		/// <summary>
		/// There is no distance limit or layer mask, and a box that holds the ray's origin is hit
		/// at distance 0, unlike Unity, which does not detect colliders the ray starts inside.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (var c in EngineLoop.Active().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled))
			{
				Bounds b = c.bounds;
				float tmin = 0, tmax = float.MaxValue;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
					miss = tmin > tmax;
				}
				if (!miss && tmin < best) { best = tmin; hitInfo = new RaycastHit { collider = c }; }
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>A pinhole camera (or orthographic) over a 720x1280 screen.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public static Camera main => EngineLoop.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		Vector3 Offset(Vector3 screen)
		{
			float half = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((screen.x - Screen.width / 2f) / (Screen.height / 2f) * half, (screen.y - Screen.height / 2f) / (Screen.height / 2f) * half, 1f);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 o = Offset(position);
			Vector3 local = orthographic ? new Vector3(o.x, o.y, position.z) : new Vector3(o.x, o.y, 1f) * position.z;
			return transform.position + transform.rotation * local;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = Offset(position);
			return orthographic ? new Ray(transform.position + transform.rotation * new Vector3(o.x, o.y, 0), transform.forward)
				: new Ray(transform.position, transform.rotation * o);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public void AddForce(Vector2 force) { velocity += force * (0.02f / mass); }
		internal void Step(float dt)
		{
			// Gravity is a fixed 9.81 straight down, whereas Unity takes it from
			// Physics2D.gravity.
			velocity += Vector2.down * (9.81f * gravityScale * dt);
			transform.position += (Vector3)(velocity * dt);
		}
	}

	/// <summary>A box (size times scale) whose overlaps send OnTriggerEnter2D and OnTriggerExit2D.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = Vector2.one;
		public Bounds bounds { get { var s = Collider.Abs(Vector3.Scale(size, transform.lossyScale)); s.z = 1e6f; return new Bounds(transform.position, s); } }
	}

	public class SpriteRenderer : Behaviour
	{
		public Vector2 size = Vector2.one;
		internal bool wasVisible = true;
		public Bounds bounds => new Bounds(transform.position, Collider.Abs(Vector3.Scale(size, transform.lossyScale)));
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>Keeps the parameters and triggers it was given as its state.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
	}

	public class AudioClip : Object { }

	/// <summary>No device: playing prints the clip's name.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		/// <summary>
		/// Stays true after Play until Stop, even for a clip that does not loop, while in Unity it
		/// turns false when the clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Debug.Log("[Audio] play " + clip?.name + (loop ? " (loop)" : "")); }
		public void PlayOneShot(AudioClip c, float volumeScale) { Debug.Log("[Audio] play " + c?.name); }
		public void Stop() { if (isPlaying) Debug.Log("[Audio] stop " + clip?.name); isPlaying = false; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component { public Mesh mesh; }

	/// <summary>Real HTTP through HttpClient; a coroutine that yields it resumes when it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		string body, err;
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			task = Task.Run(async () =>
			{
				try
				{
					var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null) req.Content = new ByteArrayContent(postData);
					if (headers != null) foreach (var kv in headers) if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value)) req.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					var res = await client.SendAsync(req);
					body = await res.Content.ReadAsStringAsync();
					if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
				catch (Exception e) { err = e.Message; body = ""; }
			});
		}
		public bool isDone => task.IsCompleted;
		public string error { get { WaitUntilDone(); return err; } }
		public string text { get { WaitUntilDone(); return body; } }
		internal void WaitUntilDone() { task.Wait(TimeSpan.FromSeconds(15)); }
	}
}

namespace UnityEngine.SceneManagement { public static class SceneManager { } }
namespace UnityEngine.UI { public class Text { } }
