using ElbeRix.Unity;
using UnityEngine;

/// <summary>
/// サウンド制御. One AudioSource for the BGM and one for the SE, kept across scene loads.
/// </summary>
public class SoundControl : MonoBehaviour
{
	static SoundControl instance;

	AudioSource bgmSource;
	AudioSource seSource;

	//シーン上に存在しない場合作る
	public static SoundControl SharedInstance
	{
		get { return MCService.Get(ref instance); }
	}

	void Awake()
	{
		bgmSource = gameObject.AddComponent<AudioSource>();
		seSource = gameObject.AddComponent<AudioSource>();
	}

	public bool IsPlayBGM { get { return bgmSource.isPlaying; } }
	public bool IsPlaySE { get { return seSource.isPlaying; } }

	/// <summary>
	/// path is under Resources. A new SE takes the place of the one playing.
	/// </summary>
	public void PlaySE(string path, bool loop, float volume)
	{
		seSource.clip = Resources.Load<AudioClip>(path);
		seSource.loop = loop;
		seSource.volume = volume;
		seSource.Play();
	}

	public void PauseBGM(bool pause)
	{
		if (pause)
			bgmSource.Pause();
		else
			bgmSource.UnPause();
	}

	public void PauseSE(bool pause)
	{
		if (pause)
			seSource.Pause();
		else
			seSource.UnPause();
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	public void StopSE()
	{
		seSource.Stop();
	}

	public void Stop()
	{
		StopBGM();
		StopSE();
	}
}
