// Part of the stand-in for the Unity 4 engine: Animation and AnimationState (clip timing only, no poses).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2 }

	public sealed class AnimationState
	{
		internal float time;
		internal bool enabled;
		public WrapMode wrapMode = WrapMode.Default;
	}

	// Every clip lasts ClipLength seconds; one not looping stops at its end.
	public sealed class Animation : Behaviour
	{
		const float ClipLength = 1f;
		[NoClone] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NoClone] Queue<string> queued = new Queue<string>();

		public AnimationState this[string clipName]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(clipName, out s))
					states[clipName] = s = new AnimationState();
				return s;
			}
		}

		bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string clipName) { AnimationState s; return states.TryGetValue(clipName, out s) && s.enabled; }

		// Stops the other clips; a clip already playing goes on without rewinding.
		public bool Play(string clipName)
		{
			var st = this[clipName];
			foreach (var s in states.Values) if (s != st) { s.enabled = false; s.time = 0; }
			st.enabled = true;
			return true;
		}
		// Starts the clip once the ones playing have finished.
		public AnimationState PlayQueued(string clipName)
		{
			if (!isPlaying) Play(clipName);
			else queued.Enqueue(clipName);
			return this[clipName];
		}
		public void Stop()
		{
			foreach (var s in states.Values) { s.enabled = false; s.time = 0; }
			queued.Clear();
		}

		internal void Tick(float dt)
		{
			foreach (var s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += dt;
				if (s.wrapMode != WrapMode.Loop && s.time >= ClipLength) { s.enabled = false; s.time = 0; }
			}
			if (!isPlaying && queued.Count > 0) Play(queued.Dequeue());
		}
	}
}
