// The start: plays Unity's part for the game's scripts on the engine stand-in. It builds the scene
// named by its argument (MainBonsai by default), runs frames at a fixed step and feeds the commands
// read from standard input, one a line (see README). It holds no game logic.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 60f;
	static SaveServer server;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "MainBonsai");
		string line;
		while ((line = Console.ReadLine()) != null) Command(line);
		Leave();
	}

	/// <summary>Starts the player: the save-server stand-in if none answers, then the first scene.</summary>
	public static void Start(string scene)
	{
		EnsureSaveServer();
		EngineLoop.SceneNames = Scenes.Names;
		EngineLoop.SceneBuilder = Scenes.Build;
		EngineLoop.LoadScene(scene);
		EngineLoop.RunFrame(FrameTime);
	}

	static void EnsureSaveServer()
	{
		if (server != null) return;
		try { using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) }) client.GetAsync(Constant.API_URL).Wait(); }
		catch { server = new SaveServer(Constant.API_URL); }
	}

	/// <summary>The app leaves as a phone's does: OnApplicationPause(true), then PlayerPrefs are saved.</summary>
	public static void Leave()
	{
		foreach (var go in EngineLoop.AllObjects().Where(g => g.activeInHierarchy)) go.SendMessage("OnApplicationPause", true);
		PlayerPrefs.Save();
	}

	public static void Frames(float seconds)
	{
		for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) EngineLoop.RunFrame(FrameTime);
	}

	public static void Command(string line)
	{
		string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return;
		string arg = p.Length > 1 ? p[1].Trim() : "";
		var inv = CultureInfo.InvariantCulture;
		switch (p[0])
		{
			case "wait": Frames(float.Parse(arg, inv)); break;
			case "tap":
				var xy = arg.Split(' ').Select(v => float.Parse(v, inv)).ToArray();
				var pos = new Vector3(xy[0], xy[1], 0);
				UICamera.lastHit = new RaycastHit();
				Input.StandInTouch(pos, true, true, false); EngineLoop.RunFrame(FrameTime);
				Input.StandInTouch(pos, false, false, true); EngineLoop.RunFrame(FrameTime);
				break;
			case "click":
				var button = Find(arg, true)?.GetComponent<UIButton>();
				if (button == null || !UIButton.StandInClick(button)) Console.WriteLine("click " + arg + ": no active button");
				EngineLoop.RunFrame(FrameTime);
				break;
			case "press":
			case "release":
				var trigger = Find(arg, true)?.GetComponent<UIEventTrigger>();
				if (trigger == null) Console.WriteLine(p[0] + " " + arg + ": no active trigger");
				else UIEventTrigger.StandInPress(trigger, p[0] == "press");
				EngineLoop.RunFrame(FrameTime);
				break;
			case "key": Input.StandInKey(arg); EngineLoop.RunFrame(FrameTime); break;
			case "axis":
				var hv = arg.Split(' ').Select(v => float.Parse(v, inv)).ToArray();
				Input.StandInAxes(hv[0], hv[1]);
				break;
			case "show": Show(arg); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	/// <summary>The object whose path ends with NAME ("a/b" or "b"), an active one first.</summary>
	public static GameObject Find(string name, bool activeOnly = false)
	{
		var all = EngineLoop.AllObjects().Where(g => PathOf(g) == name || PathOf(g).EndsWith("/" + name)).ToList();
		return all.FirstOrDefault(g => g.activeInHierarchy) ?? (activeOnly ? null : all.FirstOrDefault());
	}

	static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

	static void Show(string name)
	{
		var go = Find(name);
		if (go == null) { Console.WriteLine(name + ": not found"); return; }
		Console.WriteLine(name + ": " + (go.activeInHierarchy ? "active" : "inactive"));
		ShowLabels(go, go.name);
	}

	static void ShowLabels(GameObject go, string path)
	{
		var label = go.GetComponent<UILabel>();
		if (label != null) Console.WriteLine("  " + path + ": " + label.text.Replace("\n", "\\n"));
		foreach (Transform child in go.transform) ShowLabels(child.gameObject, path + "/" + child.name);
	}
}
