// Part of the stand-in for the Unity 4 engine: Animation and AnimationState (clip timing only, no poses).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum QueueMode { CompleteOthers, PlayNow }

	public sealed class AnimationState
	{
		internal Animation owner;
		internal float clipLength;
		public string name;
		public float speed = 1f;
		public float time;
		public float weight = 1f;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Default;
		public int layer;
		public float length { get { return clipLength; } }
		public float normalizedTime { get { return clipLength > 0 ? time / clipLength : 0; } set { time = value * clipLength; } }
	}

	// A clip's length comes from AddClipLength(name, seconds); a clip without one lasts 1 s.
	public sealed class Animation : Behaviour, IEnumerable
	{
		public const float DefaultClipLength = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		public bool playAutomatically = true;
		Dictionary<string, float> lengths = new Dictionary<string, float>();
		[NoClone] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NoClone] Queue<string> queued = new Queue<string>();

		public void AddClipLength(string clipName, float seconds)
		{
			lengths[clipName] = seconds;
			AnimationState s;
			if (states.TryGetValue(clipName, out s)) s.clipLength = seconds;
		}
		internal override void OnCloned(Component source) { lengths = new Dictionary<string, float>(lengths); }

		public AnimationState this[string clipName]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(clipName, out s))
				{
					float len;
					s = new AnimationState { owner = this, name = clipName, clipLength = lengths.TryGetValue(clipName, out len) ? len : DefaultClipLength };
					states[clipName] = s;
				}
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return states.Values.ToArray().GetEnumerator(); }
		public int GetClipCount() { return lengths.Count; }

		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string clipName) { AnimationState s; return states.TryGetValue(clipName, out s) && s.enabled; }

		public bool Play() { return lengths.Count > 0 && Play(lengths.Keys.First()); }
		public bool Play(string clipName) { return Play(clipName, PlayMode.StopSameLayer); }
		public bool Play(string clipName, PlayMode mode)
		{
			var st = this[clipName];
			foreach (var s in states.Values) if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) { s.enabled = false; s.time = 0; }
			st.enabled = true;
			st.time = 0;
			return true;
		}
		public void CrossFade(string clipName) { Play(clipName); }
		public void CrossFade(string clipName, float fadeLength) { Play(clipName); }
		public void CrossFade(string clipName, float fadeLength, PlayMode mode) { Play(clipName, mode); }
		public AnimationState PlayQueued(string clipName) { return PlayQueued(clipName, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string clipName, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(clipName);
			else queued.Enqueue(clipName);
			return this[clipName];
		}
		public void Stop()
		{
			foreach (var s in states.Values) { s.enabled = false; s.time = 0; }
			queued.Clear();
		}
		public void Stop(string clipName) { AnimationState s; if (states.TryGetValue(clipName, out s)) { s.enabled = false; s.time = 0; } }
		public void Rewind(string clipName) { this[clipName].time = 0; }

		internal void Tick(float dt)
		{
			foreach (var s in states.Values.ToArray())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				var wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if ((wrap == WrapMode.Default || wrap == WrapMode.Once) && (s.speed >= 0 ? s.time >= s.clipLength : s.time <= 0))
				{
					s.enabled = false;
					s.time = 0;
				}
			}
			if (!isPlaying && queued.Count > 0) Play(queued.Dequeue());
		}
	}
}
