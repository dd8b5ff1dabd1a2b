// Part of the stand-in for the Unity 4 engine: Component, Behaviour, MonoBehaviour and coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }

		// Engine hooks: after Instantiate copied the fields; when first active in the scene; when an
		// awoken Behaviour becomes enabled and active, or stops being so.
		internal virtual void OnCloned(Component source) { }
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable(bool on) { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && go.activeInHierarchy) EngineEnable(value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void EngineAwake()
		{
			Scene.CallMessage(this, "Awake", null);
			if (enabled && !destroyed) EngineEnable(true);
		}
		internal override void EngineEnable(bool on) { Scene.CallMessage(this, on ? "OnEnable" : "OnDisable", null); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Scene.FindMethod(GetType(), methodName, null);
			if (m == null || m.GetParameters().Length > 0) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Scene.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double resumeAt;
		internal int yieldedFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}


	// Reads a local file (path or file:// url); as in the engine, the download is done only after
	// the frame it starts in (a coroutine yielding it goes on then), and until then bytes is empty.
	// Done, bytes stays null when the file can't be read.
	public sealed class WWW
	{
		readonly byte[] data;
		readonly int startFrame = Scene.frameCount;

		public bool isDone { get { return Scene.frameCount > startFrame; } }
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { data = File.ReadAllBytes(path); }
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
		}
	}
}
