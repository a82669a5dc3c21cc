// Stand-in for Unity's player loop: lifecycle messages, frames, coroutines, Invoke, destroys, clones and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// stand-in only: the harness that plays Unity's part for the example and the tests.
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		static List<GameObject> s_objects = new List<GameObject>();
		static List<Component> s_startQueue = new List<Component>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<MonoBehaviour> s_invokers = new List<MonoBehaviour>();
		static List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static int s_loading;
		static bool s_inFrame;
		static List<Action> s_later = new List<Action>();
		static float s_fixedAccumulator;
		static string s_pendingScene;
		static AsyncOperation s_pendingOp;
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		/// stand-in only: exceptions the scripts threw (Unity logs them and goes on).
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// A service stand-in's answer, delivered at the end of the frame, as a server's reply comes later.
		internal static void Later(Action answer) { s_later.Add(answer); }

		internal class InvokeEntry { public string method; public float at; public float repeat; }

		// ---------- world ----------
		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(g => !g.m_destroyed && !g.m_isAsset).ToArray(); }
		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (type == typeof(GameObject)) return SceneObjects().Where(g => g.activeInHierarchy).Cast<Object>();
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c))).Cast<Object>();
		}
		internal static GameObject FindByPath(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.gameObject.name == parts[i];
				}
				if (ok && rooted && t.parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		/// stand-in only: makes a tree an asset (a prefab): out of the scene, no lifecycle, kept across loads.
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.m_isAsset = true;
			go.transform.SetParent(null, false);
			return go;
		}

		// ---------- lifecycle ----------
		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
			if (found == null && argCount == 1) found = FindMethod(type, name, 0);
			s_methods[key] = found;
			return found;
		}

		/// Calls a message on a component; a method returning IEnumerator runs as a coroutine.
		internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name, withArg ? 1 : 0);
			if (m == null) return false;
			object result;
			try { result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Report(e.InnerException); return true; }
			IEnumerator routine = result as IEnumerator;
			// Any message whose method returns IEnumerator becomes a coroutine here, including
			// Update, FixedUpdate and LateUpdate. Unity runs Start and similar messages as
			// coroutines but refuses to do so for Update and its kin.
			if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, name);
			return true;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static bool WantsEnabled(Component c) { Behaviour b = c as Behaviour; return b == null || b.enabled; }

		internal static void OnComponentAdded(Component c)
		{
			if (s_loading == 0 && c.gameObject.activeInHierarchy) RefreshComponent(c);
		}

		/// Brings one component's Awake/OnEnable/OnDisable up to date with its object's state.
		internal static void RefreshComponent(Component c)
		{
			if (s_loading > 0 || c.m_destroyed) return;
			bool active = c.gameObject.activeInHierarchy;
			if (active && !c.m_awoken) { c.m_awoken = true; Call(c, "Awake"); }
			if (c.m_destroyed) return;
			bool shouldEnable = active && WantsEnabled(c);
			if (shouldEnable && !c.m_enabledState)
			{
				c.m_enabledState = true;
				Call(c, "OnEnable");
				if (!c.m_started && !c.m_startQueued) { c.m_startQueued = true; s_startQueue.Add(c); }
			}
			else if (!shouldEnable && c.m_enabledState)
			{
				c.m_enabledState = false;
				Call(c, "OnDisable");
			}
			if (!active && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
		}

		internal static void RefreshActivation(GameObject go)
		{
			if (s_loading > 0) return;
			foreach (Component c in go.m_components.ToArray()) RefreshComponent(c);
			foreach (Transform t in go.transform.m_children.ToArray()) RefreshActivation(t.gameObject);
		}

		internal static void OnReparented(GameObject go, GameObject newParent, bool wasActive)
		{
			bool parentAsset = newParent != null && newParent.m_isAsset;
			if (parentAsset != go.m_isAsset)
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.m_isAsset = parentAsset;
			if (wasActive != go.activeInHierarchy) RefreshActivation(go);
		}

		// ---------- destroy ----------
		internal static void QueueDestroy(Object obj, float at) { s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.m_destroyed = true;
				s_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			// There is no check for Transform here, so destroying a Transform removes it from the
			// object's component list. Unity refuses this with an error and tells the caller to
			// destroy the GameObject instead.
			if (comp != null) { DestroyComponent(comp); comp.gameObject.m_components.Remove(comp); return; }
			obj.m_destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_enabledState) { c.m_enabledState = false; Call(c, "OnDisable"); }
			if (c.m_awoken) Call(c, "OnDestroy");
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { StopCoroutines(mb, co => true); mb.m_invokes.Clear(); }
			c.m_destroyed = true;
		}
		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> e in s_destroyQueue.ToArray())
			{
				if (e.Value > Time.time + 1e-5f) continue;
				s_destroyQueue.Remove(e);
				DestroyNow(e.Key);
			}
		}

		// ---------- clone ----------
		static readonly Assembly s_engineAssembly = typeof(Engine).Assembly;
		static readonly HashSet<Type> s_internalTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
		{
			GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			s_loading++;
			GameObject copy;
			try
			{
				copy = CloneTree(srcGo, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, new Dictionary<object, object>());
				copy.name = srcGo.name + "(Clone)";
				Transform t = copy.transform;
				if (parent != null) t.SetParent(parent, worldSpace || position.HasValue);
				if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			}
			finally { s_loading--; }
			RefreshActivation(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			if (src.transform is RectTransform)
			{
				RectTransform rt = go.AddComponent<RectTransform>(), srt = (RectTransform)src.transform;
				rt.sizeDelta = srt.sizeDelta; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot;
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				if (c is Behaviour) ((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				map[c] = nc;
			}
			foreach (Transform child in src.transform.m_children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (f.DeclaringType.Assembly == s_engineAssembly) return true;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Dictionary<object, object> seen)
		{
			for (Type t = src.GetType(); t != null && !s_internalTypes.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, seen, f.DeclaringType.Assembly == s_engineAssembly));
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> seen, bool engineOwned)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object uo = v as Object;
			if (uo != null) { Object mapped; return map.TryGetValue(uo, out mapped) ? mapped : v; }
			Type type = v.GetType();
			if (type.IsValueType && type.Assembly != s_engineAssembly && !type.IsDefined(typeof(SerializableAttribute))) return v;
			object done;
			// `seen` keeps shared references and cycles, so two fields pointing at one object
			// still point at one copy in the clone. Unity's serializer copies plain serializable
			// classes inline, which gives each field its own copy.
			if (!type.IsValueType && seen.TryGetValue(v, out done)) return done;
			Array arr = v as Array;
			if (arr != null)
			{
				Array na = Array.CreateInstance(type.GetElementType(), arr.Length);
				seen[v] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map, seen, engineOwned), i);
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(type);
				seen[v] = nl;
				foreach (object item in (IList)v) nl.Add(CloneValue(item, map, seen, engineOwned));
				return nl;
			}
			// A .NET type marked [Serializable], such as Dictionary, is deep-copied field by field
			// here. Unity does not serialize such types, so in Unity the clone keeps whatever
			// value the constructor gave that field.
			if (type.Assembly == s_engineAssembly || type.IsDefined(typeof(SerializableAttribute)))
			{
				object nv = RuntimeHelpers.GetUninitializedObject(type);
				if (!type.IsValueType) seen[v] = nv;
				for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsStatic && (type.Assembly == s_engineAssembly || Serialized(f)))
							f.SetValue(nv, CloneValue(f.GetValue(v), map, seen, engineOwned));
				return nv;
			}
			// For a public or [SerializeField] field, a value of a type Unity cannot serialize is
			// set to null on the clone. In Unity the field keeps its initializer's value instead.
			return engineOwned ? v : null;
		}

		// ---------- coroutines and Invoke ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner && match(co)) { co.m_done = true; s_coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			co.m_wait = null;
			while (!co.m_done && co.m_stack.Count > 0)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(co); return; }
				if (co.m_done) return;
				if (!more) { co.m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator && !(y is Coroutine))
				{
					if (y is CustomYieldInstruction && !((CustomYieldInstruction)y).keepWaiting) continue;
					co.m_stack.Push((IEnumerator)y);
					if (y is CustomYieldInstruction) { co.m_wait = y; return; }
					continue;
				}
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.m_waitUntil = Time.time + ws.m_seconds;
				co.m_wait = y ?? (object)s_nextFrame;
				return;
			}
			Finish(co);
		}
		static readonly object s_nextFrame = new object();
		static void Finish(Coroutine co) { co.m_done = true; s_coroutines.Remove(co); }

		static void ResumeCoroutines(Func<object, bool> ready)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_owner == null || !s_coroutines.Contains(co)) continue;
				if (ready(co)) Advance(co);
			}
		}
		static bool ReadyAfterUpdate(object o)
		{
			Coroutine co = (Coroutine)o;
			object w = co.m_wait;
			if (w == s_nextFrame) return true;
			if (w is WaitForSeconds) return Time.time + 1e-5f >= co.m_waitUntil;
			if (w is CustomYieldInstruction) { if (((CustomYieldInstruction)w).keepWaiting) return false; co.m_stack.Pop(); return true; }
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
			return true;
		}

		internal static void TrackInvokes(MonoBehaviour mb) { if (!s_invokers.Contains(mb)) s_invokers.Add(mb); }
		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in s_invokers.ToArray())
			{
				if (mb.m_destroyed) { s_invokers.Remove(mb); continue; }
				foreach (InvokeEntry e in mb.m_invokes.ToArray())
				{
					if (Time.time + 1e-5f < e.at || !mb.m_invokes.Contains(e)) continue;
					if (e.repeat > 0f) e.at += e.repeat; else mb.m_invokes.Remove(e);
					Call(mb, e.method);
				}
			}
		}

		// ---------- the frame ----------
		static void ForEachActive(string message)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && c.m_enabledState && c.m_started && go.activeInHierarchy) Call(c, message);
			}
		}
		static void RunStarts()
		{
			while (s_startQueue.Count > 0)
			{
				Component[] batch = s_startQueue.ToArray();
				s_startQueue.Clear();
				foreach (Component c in batch)
				{
					c.m_startQueued = false;
					if (c.m_destroyed || c.m_started) continue;
					if (!c.m_enabledState) continue;
					c.m_started = true;
					Call(c, "Start");
				}
			}
		}

		/// stand-in only: runs one frame of FrameTime seconds.
		public static void Step()
		{
			s_inFrame = true;
			try
			{
				Time.frameCount++;
				Time.s_unscaledDeltaTime = FrameTime;
				Time.s_unscaledTime += FrameTime;
				Time.s_deltaTime = FrameTime * Time.timeScale;
				Time.s_time += Time.s_deltaTime;
				RunStarts();
				s_fixedAccumulator += Time.s_deltaTime;
				while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
				{
					s_fixedAccumulator -= Time.fixedDeltaTime;
					Time.s_fixedTime += Time.fixedDeltaTime;
					Time.s_inFixedStep = true;
					try
					{
						ForEachActive("FixedUpdate");
						try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Report(e); }
					}
					finally { Time.s_inFixedStep = false; }
					ResumeCoroutines(o => ((Coroutine)o).m_wait is WaitForFixedUpdate);
				}
				RunStarts();
				ForEachActive("Update");
				RunInvokes();
				ResumeCoroutines(ReadyAfterUpdate);
				AdvanceSceneLoad();
				ForEachActive("LateUpdate");
				Renderer.UpdateVisibility();
				ResumeCoroutines(o => ((Coroutine)o).m_wait is WaitForEndOfFrame);
				ProcessDestroys();
				foreach (Action a in s_later.ToArray()) { s_later.Remove(a); try { a(); } catch (Exception e) { Report(e); } }
				Input.EndFrame();
			}
			finally { s_inFrame = false; }
			if (s_pendingScene != null && (s_pendingOp == null || s_pendingOp.m_progress >= 0.9f && s_pendingOp.allowSceneActivation)) DoLoad();
		}

		/// stand-in only: runs frames for the given seconds of unscaled time.
		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameTime - 1e-4f);
			for (int i = 0; i < frames; i++) Step();
		}

		// ---------- scenes ----------
		internal static void RequestSceneLoad(string name, AsyncOperation op)
		{
			s_pendingScene = name;
			s_pendingOp = op;
			// A plain load requested outside Step runs at once, and one requested inside a frame
			// runs after that frame. Unity's SceneManager.LoadScene always takes effect in the
			// next frame.
			if (op == null && !s_inFrame) DoLoad();
		}
		static void AdvanceSceneLoad()
		{
			// Progress here is a fixed pace of 0.15 per frame, capped at 0.9. From 0 it reaches
			// 0.9 on the sixth call (0.15, 0.30, 0.45, 0.60, 0.75, 0.90), whatever the scene
			// holds. Unity's progress follows the real loading work.
			if (s_pendingOp != null && s_pendingOp.m_progress < 0.9f) s_pendingOp.m_progress = Mathf.Min(0.9f, s_pendingOp.m_progress + 0.15f);
		}
		static void DoLoad()
		{
			string name = s_pendingScene;
			AsyncOperation op = s_pendingOp;
			s_pendingScene = null; s_pendingOp = null;
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.m_dontDestroy).ToArray()) DestroyNow(go);
			s_destroyQueue.RemoveAll(e => e.Key.m_destroyed);
			Scene scene = SceneManager.Activate(name);
			int before = s_objects.Count;
			s_loading++;
			try { SceneManager.RaiseLoaded(scene); }
			catch (Exception e) { Report(e); }
			finally { s_loading--; }
			foreach (GameObject go in s_objects.Skip(before).Where(g => g.transform.parent == null).ToArray()) RefreshActivation(go);
			foreach (GameObject go in SceneObjects().ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && c.m_awoken) Call(c, "OnLevelWasLoaded", scene.buildIndex, true);
			if (op != null) op.Complete();
		}

		// ---------- reset ----------
		/// stand-in only: a new world: no objects, time 0, PlayerPrefs cleared, stand-in statics and the
		/// game's static fields back to their initial values (as Unity's domain reload does).
		public static void Reset(string persistentDataPath, params Assembly[] gameAssemblies)
		{
			foreach (GameObject go in s_objects.ToArray()) go.m_destroyed = true;
			s_later.Clear();
			s_objects.Clear(); s_startQueue.Clear(); s_coroutines.Clear(); s_invokers.Clear(); s_destroyQueue.Clear();
			exceptions.Clear();
			s_loading = 0; s_inFrame = false; s_fixedAccumulator = 0f; s_pendingScene = null; s_pendingOp = null;
			foreach (Type t in s_engineAssembly.GetTypes())
			{
				MethodInfo m = t.GetMethod("ResetStandIn", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
				if (m != null && !t.IsGenericTypeDefinition) m.Invoke(null, null);
			}
			if (persistentDataPath != null) Application.SetPersistentDataPath(persistentDataPath);
			foreach (Assembly a in gameAssemblies) ResetStatics(a);
		}

		// .NET runs a type initializer once, so the first reset keeps each static field's initial value and
		// every reset puts back a deep copy of it.
		static readonly Dictionary<FieldInfo, object> s_initialStatics = new Dictionary<FieldInfo, object>();
		static readonly HashSet<Assembly> s_snapshotted = new HashSet<Assembly>();

		static void ResetStatics(Assembly assembly)
		{
			bool first = s_snapshotted.Add(assembly);
			foreach (Type t in assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				if (first) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					if (first) s_initialStatics[f] = DeepCopy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
					else f.SetValue(null, DeepCopy(s_initialStatics[f], new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
				}
			}
		}

		static object DeepCopy(object v, Dictionary<object, object> seen)
		{
			if (v == null || v is string || v is Delegate || v is Object || v is Type || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object done;
			if (seen.TryGetValue(v, out done)) return done;
			Type type = v.GetType();
			Array arr = v as Array;
			if (arr != null)
			{
				Array na = (Array)arr.Clone();
				seen[v] = na;
				if (!type.GetElementType().IsPrimitive) for (int i = 0; i < arr.Length; i++) na.SetValue(DeepCopy(arr.GetValue(i), seen), i);
				return na;
			}
			object nv = RuntimeHelpers.GetUninitializedObject(type);
			seen[v] = nv;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(nv, DeepCopy(f.GetValue(v), seen));
			return nv;
		}
	}
}
