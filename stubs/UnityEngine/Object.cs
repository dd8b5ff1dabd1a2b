// Part of the stand-in for the Unity 4 engine: Object (null semantics, Instantiate, Destroy) and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Scene.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Scene.time + t));
		}
		// LoadLevel only tells the host (EngineHost.LevelLoaded) and unloads nothing, so every object already stays.
		public static void DontDestroyOnLoad(Object target) { }

		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.destroyed = false; return o; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Takes only one type, whereas Unity's RequireComponent also has forms that take two and
		/// three types.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}

	// Instantiate: copies a GameObject hierarchy with its components, remapping references into the copy.
	static class Cloner
	{
		internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject srcGo = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			if (srcGo == null)
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			bool wasBuilding = Scene.deferAwake;
			Scene.deferAwake = true;
			GameObject root;
			try
			{
				root = CopyTree(srcGo, null, map, pairs);
				root.name = srcGo.name + "(Clone)";
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
				foreach (var p in pairs) p.Value.OnCloned(p.Key);
				root.transform.localScale = srcGo.transform.localScale;
				root.transform.position = place ? pos : srcGo.transform.position;
				root.transform.rotation = place ? rot : srcGo.transform.rotation;
			}
			finally { Scene.deferAwake = wasBuilding; }
			if (!wasBuilding) Scene.AwakeTree(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfField = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			if (parent != null) go.transform.SetParentRaw(parent);
			foreach (var comp in src.components)
			{
				if (comp is Transform || comp.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(comp.GetType(), true);
				go.AttachComponent(nc);
				map[comp] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(comp, nc));
			}
			foreach (var child in src.transform.children.ToArray())
				if (!child.gameObject.destroyed) CopyTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>
		/// Collects every instance field, public or private, except the [NoClone] ones, and
		/// CopyFields copies all of them into the clone. Unity's Instantiate copies only serialized
		/// fields (public, or marked SerializeField, and not NonSerialized). So a private field
		/// here carries the original's value into the clone, where in Unity it would start from its
		/// initializer.
		/// </summary>
		static List<FieldInfo> FieldsOf(Type t)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(t, out list)) return list;
			list = new List<FieldInfo>();
			for (var ty = t; ty != null && ty != typeof(Component) && ty != typeof(Object); ty = ty.BaseType)
			{
				if (ty == typeof(MonoBehaviour)) continue;
				foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NoCloneAttribute), false)) list.Add(f);
			}
			fieldCache[t] = list;
			return list;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			foreach (var f in FieldsOf(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Array arr)
			{
				var na = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) nl.Add(Remap(e, map));
				return nl;
			}
			return v;
		}
	}

	// Marks engine bookkeeping fields that Instantiate must not copy.
	[AttributeUsage(AttributeTargets.Field)]
	class NoCloneAttribute : Attribute { }
}
