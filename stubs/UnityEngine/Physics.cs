// Part of the stand-in for the Unity 4 engine: Physics.gravity, colliders, CharacterController (ground plane y = 0), Collision.
using System;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }

	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual bool Contains(Vector3 p) { return false; }
	}
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override bool Contains(Vector3 p)
		{
			var s = transform.lossyScale;
			return Vector3.Distance(p, transform.position) <= radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	// Moves freely in x and z; the ground is the plane y = 0. Entering or leaving a trigger (a sphere)
	// sends OnTriggerEnter / OnTriggerExit to both objects.
	public sealed class CharacterController : Collider
	{
		[NoClone] Vector3 _velocity;
		[NoClone] CollisionFlags _flags;
		[NoClone] System.Collections.Generic.List<Collider> inside = new System.Collections.Generic.List<Collider>();

		public Vector3 velocity { get { return _velocity; } }
		public bool isGrounded { get { return (_flags & CollisionFlags.Below) != 0; } }
		public CollisionFlags collisionFlags { get { return _flags; } }

		public CollisionFlags Move(Vector3 motion)
		{
			var from = transform.position;
			var to = from + motion;
			_flags = CollisionFlags.None;
			if (to.y <= 0) { to.y = 0; _flags |= CollisionFlags.Below; }
			transform.position = to;
			_velocity = Time.deltaTime > 0 ? (to - from) / Time.deltaTime : Vector3.zero;
			foreach (var g in Scene.Live())
			{
				if (g == gameObject || !g.activeInHierarchy) continue;
				foreach (var c in g.GetComponents<Collider>())
				{
					if (!c.isTrigger) continue;
					bool now = c.Contains(to), was = inside.Contains(c);
					if (now == was) continue;
					string msg = now ? "OnTriggerEnter" : "OnTriggerExit";
					if (now) inside.Add(c); else inside.Remove(c);
					g.SendMessage(msg, this, false);
					if (this) gameObject.SendMessage(msg, c, false);
				}
			}
			return _flags;
		}
	}

	// What OnCollisionEnter/Stay/Exit receive: the other object.
	public class Collision
	{
		public readonly GameObject gameObject;
		public Collision(GameObject other) { gameObject = other; }
	}
}
