using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and music on AudioSources of its own kept object. Clips are loaded by
/// their Resources path. One source per playing effect; finished ones are reused.
/// </summary>
public class AudioManager : MonoBehaviour
{
	static AudioManager _instance;

	public static AudioManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AudioManager>();
			}
			return _instance;
		}
	}

	class Effect
	{
		public AudioSource source;
		public string path;
	}

	readonly List<Effect> effects = new List<Effect>();
	readonly Dictionary<string, AudioSource> music = new Dictionary<string, AudioSource>();
	AudioSource bgSource;
	float _bgMusicVolume = 1f;

	/// <summary>Volume of the background music; changes the playing one too.</summary>
	public float bgMusicVolume
	{
		get { return _bgMusicVolume; }
		set
		{
			_bgMusicVolume = value;
			if (bgSource != null) bgSource.volume = value;
		}
	}

	public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f)
	{
		Play(Resources.Load<AudioClip>(path), path, volume, delay);
	}

	public void PlaySoundEffect(AudioClip clip)
	{
		if (clip != null) Play(clip, clip.name, 1f, 0f);
	}

	/// <summary>Stops every effect started from this path (also one still waiting for its delay).</summary>
	public void StopSoundEffect(string path)
	{
		foreach (Effect e in effects)
		{
			if (e.path == path) e.source.Stop();
		}
	}

	/// <summary>Plays music by path on its own source. stopOthers stops the other path music first.</summary>
	public void PlayMusic(string path, float volume, bool loop, bool stopOthers)
	{
		if (stopOthers)
		{
			foreach (var pair in music)
			{
				if (pair.Key != path) pair.Value.Stop();
			}
		}
		if (!music.TryGetValue(path, out AudioSource source))
		{
			source = gameObject.AddComponent<AudioSource>();
			music[path] = source;
		}
		source.clip = Resources.Load<AudioClip>(path);
		source.volume = volume;
		source.loop = loop;
		source.Play();
	}

	public void StopMusicByPath(string path)
	{
		if (music.TryGetValue(path, out AudioSource source)) source.Stop();
	}

	/// <summary>Background music: one looping track at bgMusicVolume; a new clip replaces the old.</summary>
	public void PlayBgMusic(AudioClip clip)
	{
		if (bgSource == null) bgSource = gameObject.AddComponent<AudioSource>();
		if (clip != null && bgSource.clip == clip && bgSource.isPlaying) return;
		bgSource.Stop();
		bgSource.clip = clip;
		bgSource.volume = _bgMusicVolume;
		bgSource.loop = true;
		if (clip != null) bgSource.Play();
	}

	public void StopAll()
	{
		foreach (Effect e in effects) e.source.Stop();
		foreach (AudioSource source in music.Values) source.Stop();
		if (bgSource != null) bgSource.Stop();
	}

	void Play(AudioClip clip, string path, float volume, float delay)
	{
		if (clip == null) return;
		Effect effect = effects.Find(e => !e.source.isPlaying);
		if (effect == null)
		{
			effect = new Effect { source = gameObject.AddComponent<AudioSource>() };
			effects.Add(effect);
		}
		effect.path = path;
		AudioSource source = effect.source;
		source.clip = clip;
		source.volume = volume;
		source.loop = false;
		if (delay > 0f) source.PlayDelayed(delay);
		else source.Play();
	}
}
