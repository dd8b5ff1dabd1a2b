/*
 * Singleton audio hub: Awake builds four sound-effect channels and one looping music source on
 * this object, then maps music labels to clips. Start picks the level's music from the PlayerPrefs
 * key "Scene". Music changes fade the old track out and the new one in over coroutine frames.
 * PlaySoundEffect reuses a channel already holding the clip, else an idle one, else steals the
 * channel with the largest priority number.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Only the first live instance sets itself up here, and OnDestroy clears it.
	/// </summary>
	static SoundManager _instance = null;
	private const int _sfxChannelsNumber = 4;

	public bool _enableBGM = true;
	/// <summary>
	/// Private and never assigned in this class, so PlaySoundEffect's check on it always passes.
	/// </summary>
	private bool _enableSFX = true;
	public float _sfxVolume = 1.0f;
	public float _bgmVolume = 0.5f;

	public BackgroundMusicList _backgroundMusicList;
	private Dictionary <string, AudioClip> _dictionary;

	private AudioSource _bgmSource;
	private AudioSource[] _sfxChannel;

	public static SoundManager Instance {
		get { return _instance; }
	}

	public bool EnableBGM {
		// Turning music off stops a playing track and turning it on resumes the current clip;
		// PlayBGM and StopBGM do nothing while it is off.
		set { 
			if (_enableBGM && value == false) {
				if (_bgmSource != null && _bgmSource.isPlaying) {	
					_bgmSource.Stop ();
				}
			} else if (_enableBGM == false && value && _bgmSource != null) {
				_bgmSource.Play ();
			}
			_enableBGM = value;
		}

		get { return _enableBGM; }
	}

	private void Awake ()
	{
		// The !_instance test uses Unity's object comparison, so a destroyed instance counts as
		// missing.
		if (_instance == null || !_instance) {
			_instance = this;

			_sfxChannel = new AudioSource[_sfxChannelsNumber];
			for (int i = 0; i < _sfxChannelsNumber; i++) {
				_sfxChannel [i] = gameObject.AddComponent (typeof(AudioSource)) as AudioSource;
				// Volumes are applied once here, so later changes to _sfxVolume or _bgmVolume
				// affect only fades.
				_sfxChannel [i].volume = _sfxVolume;
				_sfxChannel [i].priority = 128;
			}

			_bgmSource = gameObject.AddComponent (typeof(AudioSource)) as AudioSource;
			_bgmSource.loop = true;
			_bgmSource.volume = _bgmVolume;
			_bgmSource.playOnAwake = false;
			_bgmSource.priority = 100;

			BuildDictionary ();
		}
	}

	void Start ()
	{
		// A missing key reads as 0 and matches no case, so no music starts. "BG1" uses fade 0:
		// both fade loops are skipped, and it starts at once at the current volume.
		int SceneType = PlayerPrefs.GetInt ("Scene");
		switch (SceneType) {
		case 1:
			PlayBGM ("BG1", 0);
			break;
		case 2:
			PlayBGM ("BG2", 0.7f);
			break;
		case 3:
			PlayBGM ("BG3", 0.7f);
			break;
		case 4:
			PlayBGM ("BG4", 0.7f);
			break;
		}

	}

	private void OnDestroy ()
	{
		if (_instance == this) {
			_instance = null;
		}
	}

	private void BuildDictionary ()
	{
		int labelLength = _backgroundMusicList.BackgroundMusicLabel.Length;
		int musicLength = _backgroundMusicList.BackgroundMusic.Length;
		// On a length mismatch no dictionary is built, and a duplicate label makes Add throw.
		if (labelLength == musicLength) {
			_dictionary = new Dictionary <string, AudioClip> ();
			for (int i = 0; i < labelLength; i++) {
				_dictionary.Add (_backgroundMusicList.BackgroundMusicLabel [i], _backgroundMusicList.BackgroundMusic [i]);
			}
		}
	}

	public void PlayBGM (string clipName, float fadeTime)
	{
		if (_enableBGM) {
			StartCoroutine (PlayBGMWithFade (clipName, fadeTime));
		}
	}

	public void StopBGM (float fadeTime)
	{
		if (_enableBGM) {
			StartCoroutine (StopBGMWithFade (fadeTime));
		}
	}

	private IEnumerator StopBGMWithFade (float fadeTime)
	{
		if (_bgmSource.isPlaying) {
			float time = fadeTime;
			while (time > 0) {
				// With fadeTime 0.7 and _bgmVolume 0.5, volume starts at 0.5 and is near 0.25
				// after 0.35 s.
				_bgmSource.volume = time / fadeTime * _bgmVolume;
				time -= Time.deltaTime;
				yield return null;
			}
			_bgmSource.Stop ();
		}
	}

	private IEnumerator PlayBGMWithFade (string clipName, float fadeTime)
	{
		// An unknown label makes the indexer throw KeyNotFoundException.
		AudioClip clip = _dictionary [clipName];
		if (clip) {
			float time = 0;
			if (_bgmSource.isPlaying) {
				time = fadeTime;
				while (time > 0) {
					_bgmSource.volume = time / fadeTime * _bgmVolume;
					time -= Time.deltaTime;
					yield return null;
				}
				_bgmSource.Stop ();
			}
			if (_bgmSource.isPlaying) {
				_bgmSource.Stop ();
			}
			_bgmSource.clip = clip;
			_bgmSource.Play ();
			// The fade-in starts at deltaTime / fadeTime of the target volume and stops on the
			// last frame before fadeTime, just under _bgmVolume.
			for (time = Time.deltaTime; time < fadeTime; time += Time.deltaTime) {
				_bgmSource.volume = time / fadeTime * _bgmVolume;
				yield return null;
			}
		}
	}

	/// <summary>
	/// A stopped channel keeps its clip, so the next PlaySoundEffect with that clip restarts it on
	/// the same channel.
	/// </summary>
	public void StopSFX (AudioClip audioToStop)
	{
		for (int i = 0; i < _sfxChannelsNumber; i++) {
			if (_sfxChannel [i].clip == audioToStop) {
				_sfxChannel [i].Stop ();
			}
		}
	}

	private int GetClipPriority (AudioClip clip)
	{
		// Every clip gets 200, the same value in all cases.
		int priority = 200;
		switch (clip.name) {
		case "xxx":
			break;
		}
		return priority;
	}

	public AudioSource PlaySoundEffect (AudioClip clip)
	{
		return PlaySoundEffect (clip, false);
	}

	/// <summary>
	/// Returns the channel used, or null when the clip is missing.
	/// </summary>
	public AudioSource PlaySoundEffect (AudioClip clip, bool loop)
	{
		if (_enableSFX && clip) {
			int index = 0;
			int minPriority = 0;
			for (; index < _sfxChannelsNumber; index++) {
				// Any playing looping channel is stopped before a new effect starts, unless the
				// new clip is named "xunhuan".
				if (_sfxChannel [index].loop && clip.name != "xunhuan") {
					
					if (_sfxChannel [index].isPlaying) {
						_sfxChannel [index].Stop ();
					}
				}
			}
			
			index = 0;
			for (; index < _sfxChannelsNumber; index++) {
				// A channel already holding this clip is reused; if it is still playing it is not
				// restarted, and its loop flag is left unchanged.
				if (_sfxChannel [index].clip == clip) {
					if (!_sfxChannel [index].isPlaying) {
						_sfxChannel [index].Play ();
					}
					return _sfxChannel [index];
				}
			}
			
			index = 0;
			for (; index < _sfxChannelsNumber; index++) {
				if (!_sfxChannel [index].isPlaying) {
					_sfxChannel [index].clip = clip;
					_sfxChannel [index].loop = loop;
					_sfxChannel [index].priority = GetClipPriority (clip);
					_sfxChannel [index].Play ();
					return _sfxChannel [index];
				} else if (_sfxChannel [minPriority].priority < _sfxChannel [index].priority) {
					minPriority = index;
				}
			}
			
			if (index == _sfxChannelsNumber) {
				// Reached only when all four channels are playing; the selected one is cut off and
				// takes the new clip.
				_sfxChannel [minPriority].Stop ();
				_sfxChannel [minPriority].clip = clip;
				_sfxChannel [minPriority].loop = loop;
				_sfxChannel [minPriority].priority = GetClipPriority (clip);
				_sfxChannel [minPriority].Play ();
				return _sfxChannel [minPriority];
			}
			
		}
		
		return null;
	}

	
}
