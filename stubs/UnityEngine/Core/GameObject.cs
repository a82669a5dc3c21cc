// Stand-in for UnityEngine.GameObject: tag, layer, activation, components and lookup by path or tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_dontDestroy;
		string m_tag = "Untagged";

		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Register(this);
			m_transform = new Transform();
			Attach(m_transform);
			foreach (Type t in components) AddComponent(t);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted, and null becomes "Untagged". Unity throws for a tag that is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isAsset || !m_activeSelf) return false;
				Transform p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.RefreshActivation(this);
		}
		/// <summary>
		/// This is a plain string comparison. Unity logs an error when the tag is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return m_tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_transform;
			if (componentType == typeof(RectTransform))
			{
				if (m_transform is RectTransform) return m_transform;
				RectTransform rt = new RectTransform();
				m_transform.ReplaceWith(rt);
				m_components[m_components.IndexOf(m_transform)] = rt;
				rt.m_gameObject = this;
				m_transform = rt;
				return rt;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(false, true, false).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> list = Collect<T>(true, includeInactive, false);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false).ToArray(); }
		public T GetComponentInParent<T>()
		{
			List<T> list = Collect<T>(false, false, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		List<T> Collect<T>(bool children, bool includeInactive, bool parents)
		{
			List<T> list = new List<T>();
			CollectInto(this, list, children, includeInactive, parents);
			return list;
		}
		static void CollectInto<T>(GameObject go, List<T> list, bool children, bool includeInactive, bool parents)
		{
			if (go == null) return;
			if (includeInactive || go.activeInHierarchy || (!children && !parents))
				foreach (Component c in go.m_components) if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			if (children) foreach (Transform t in go.m_transform.m_children.ToArray()) CollectInto(t.gameObject, list, true, includeInactive, false);
			if (parents && go.m_transform.parent != null) CollectInto(go.m_transform.parent.gameObject, list, false, includeInactive, true);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			// Inactive objects are not checked here, so an inactive object's components receive
			// the message too. Unity does not send messages to inactive objects.
			foreach (Component c in m_components.ToArray())
				if (!c.m_destroyed && Engine.Call(c, methodName, value, true)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.FindByPath(name); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// An unknown tag simply yields an empty array in this stub. Unity throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects()) if (go.activeInHierarchy && go.m_tag == tag) list.Add(go);
			return list.ToArray();
		}
	}
}
