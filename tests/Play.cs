// Test helper: a fresh start of the player (own data folder, the engine's static state cleared),
// driven through the host example like a user, with what the stand-ins print captured.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "bonsai-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>A new install, or a later start when page is given: the tutorial page and the times saved.</summary>
	public Play(int page = -1)
	{
		Application.persistentDataPath = Dir;
		EngineLoop.Reset();
		SetStatic(typeof(SaveData), "_instance", null);
		SetStatic(typeof(SaveData), "_jsonText", string.Empty);
		SetStatic(typeof(GameSceneSingleton), "mInstance", null);
		SetStatic(typeof(GameManager), "adsRequested", false);
		GoogleMobileAds.Api.RewardBasedVideoAd.StandInReset();
		Console.SetOut(output);
		if (page >= 0)
		{
			long now = GameManager.TimeUtil.GetUnixTime(DateTime.Now);
			PlayerPrefs.SetString(Constant.PREF_NAME_UUID, "test-uuid-" + Guid.NewGuid().ToString("N"));
			PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, page);
			PlayerPrefs.SetString(Constant.PREF_NAME_PLAY_START_TIME, now.ToString());
			PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, now.ToString());
		}
	}

	public static void SetStatic(Type t, string name, object value) => t.GetField(name, Any).SetValue(null, value);

	public Play Start(string scene = "MainBonsai") { Host.Start(scene); Assert.DoesNotContain("[Exception]", Printed); return this; }

	/// <summary>Runs host commands; returns what was printed meanwhile. Scripts may not fail.</summary>
	public string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (var c in commands) Host.Command(c);
		string printed = output.ToString().Substring(from);
		Assert.DoesNotContain("[Exception]", printed);
		return printed;
	}

	public GameManager Gm => GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	public T Get<T>(string field) => (T)Gm.GetType().GetField(field, Any).GetValue(Gm);
	public void Set(string field, object value) => Gm.GetType().GetField(field, Any).SetValue(Gm, value);
	public object Call(string method, params object[] args)
	{
		var m = typeof(GameManager).GetMethods(Any).First(x => x.Name == method && x.GetParameters().Length == args.Length);
		return m.Invoke(Gm, args);
	}
	public string Label(string path) => Host.Find(path).GetComponent<UILabel>().text;
	public bool Active(string path) => Host.Find(path) != null && Host.Find(path).activeInHierarchy;
	public string Printed => output.ToString();

	public void Dispose()
	{
		Console.SetOut(console);
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
