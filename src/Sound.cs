/*
 * Plays effects and music on one persistent object made on first use, which holds two
 * AudioSources. The first added, which GetComponent returns, plays effects, and the second plays
 * music. SeMute is read for every effect. PlayBgm restarts from the beginning even for the clip
 * already playing.
 */
using UnityEngine;

/// <summary>
/// 効果音とBGM。クリップは Resources/Sounds/ から名前で読み込む。"SeMute" が 1 の間は効果音を鳴らさない
/// </summary>
public static class Sound
{
	static GameObject soundObj;
	static AudioSource bgmSource;

	static AudioSource Source(bool bgm)
	{
		if (!soundObj)
		{
			soundObj = new GameObject("Sound");
			Object.DontDestroyOnLoad(soundObj);
			soundObj.AddComponent<AudioSource>();
			bgmSource = soundObj.AddComponent<AudioSource>();
		}
		return bgm ? bgmSource : soundObj.GetComponent<AudioSource>();
	}

	public static void PlaySe(string name, int channel = -1, float volume = 1f)
	{
		if (PlayerPrefs.GetInt("SeMute", 0) == 1)
		{
			return;
		}
		Source(false).PlayOneShot(Resources.Load<AudioClip>("Sounds/Se/" + name), volume);
	}

	public static void PlayBgm(string name, bool loop)
	{
		AudioSource source = Source(true);
		source.Stop();
		source.clip = Resources.Load<AudioClip>("Sounds/Bgm/" + name);
		source.loop = loop;
		source.Play();
	}

	public static void StopBgm()
	{
		Source(true).Stop();
	}
}
