// Stand-in for UnityEngine.Object: names, null-on-destroy, Destroy, Instantiate and object search.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal readonly int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		/// <summary>
		/// A destroyed object compared with a non-null value that is not an Object gives true here,
		/// since the cast yields null; Unity returns false for any such value.
		/// </summary>
		public override bool Equals(object other) { return CompareObjects(this, other as Object); }
		public override int GetHashCode() { return m_id; }

		static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		static bool CompareObjects(Object a, Object b)
		{
			bool aLive = IsAlive(a), bLive = IsAlive(b);
			if (!aLive && !bLive) return true;
			if (!aLive || !bLive) return false;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) { return CompareObjects(a, b); }
		public static bool operator !=(Object a, Object b) { return !CompareObjects(a, b); }
		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			Engine.QueueDestroy(obj, Time.time + t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child is handled by marking its root here; Unity only accepts root objects and
			// just warns for a child.
			if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, position, rotation, false); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, null, null, false); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
}
