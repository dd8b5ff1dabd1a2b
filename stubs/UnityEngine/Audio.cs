// Part of the stand-in for the Unity 4 engine: AudioSource and AudioClip (sounds print to standard output).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly float _length;
		// Length in seconds; a clip without one plays for 1 s.
		public AudioClip(string name, float length) { this.name = name; _length = length; }
		internal float PlayTime { get { return _length > 0 ? _length : 1f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public int priority = 128;
		[NoClone] double remaining;
		[NoClone] bool playing;

		public bool isPlaying { get { return playing; } }

		string SoundName(AudioClip c) { return c != null ? c.name : gameObject.name; }

		bool Disabled()
		{
			if (enabled && gameObject.activeInHierarchy) return false;
			Debug.LogWarning("Can not play a disabled audio source");
			return true;
		}

		public void Play()
		{
			if (Disabled()) return;
			playing = true;
			remaining = clip != null ? clip.PlayTime : 1f;
			Console.WriteLine("[sound] play " + SoundName(clip));
		}
		public void Stop()
		{
			bool was = playing;
			playing = false;
			if (was) Console.WriteLine("[sound] stop " + SoundName(clip));
		}
		public static void PlayClipAtPoint(AudioClip c, Vector3 position)
		{
			Console.WriteLine("[sound] play " + (c != null ? c.name : "One shot audio"));
		}

		// Play On Awake: plays each time the source becomes enabled and active; disabling stops it.
		internal override void EngineAwake() { if (enabled) EngineEnable(true); }
		internal override void EngineEnable(bool on)
		{
			if (!on) Stop();
			else if (playOnAwake && clip != null) Play();
		}

		internal void Tick(float dt)
		{
			if (playing && !loop && (remaining -= dt) <= 0) playing = false;
		}
	}
}
