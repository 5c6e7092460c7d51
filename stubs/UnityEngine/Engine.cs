// Engine stand-in: the small runtime that runs the scripts. It keeps the scene's objects, calls
// the script methods by name each frame (Awake, Start, FixedUpdate, Update, LateUpdate, OnGUI),
// runs coroutines, destroys objects at the end of the frame and loads levels through the scene
// builders that the host registers. Time advances by a fixed step per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds of game time per frame; the fixed step is the same.</summary>
		public const float FrameTime = 0.02f;

		/// <summary>Scene builders by scene name, registered by the host.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as the real one does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>While true, new GameObjects are assets (prefabs): not in the scene, never updated.</summary>
		public static bool CreatingAssets;

		public static int FrameCount { get; private set; }
		public static string LoadedLevel { get; private set; }

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> routines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static List<MonoBehaviour> awakeQueue;
		private static string pendingLevel;

		/// <summary>Forgets every object and all engine state, for a fresh start.</summary>
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			doomed.Clear();
			Exceptions.Clear();
			Scenes.Clear();
			awakeQueue = null;
			pendingLevel = null;
			LoadedLevel = null;
			FrameCount = 0;
			CreatingAssets = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.Reload();
			Resources.Reset();
			Physics.Reset();
			Random.Reseed();
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return objects.Where(o => !o.destroyed && !o.isAsset).ToList();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isAsset) return;
			behaviours.Add(mb);
			if (awakeQueue != null) awakeQueue.Add(mb);
			else if (c.gameObject.activeInHierarchy) Awake(mb);
		}

		private static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (awakeQueue != null || go.isAsset || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren(typeof(MonoBehaviour), false)) Awake(mb);
		}

		/// <summary>Builds the named scene now, as the engine does for its first level.</summary>
		public static void LoadLevelNow(string name)
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			routines.RemoveAll(r => r.owner.destroyed);
			Time.LevelLoaded();
			LoadedLevel = name;
			awakeQueue = new List<MonoBehaviour>();
			try { Scenes[name](); }
			finally
			{
				List<MonoBehaviour> queue = awakeQueue;
				awakeQueue = null;
				foreach (MonoBehaviour mb in queue) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Awake(mb);
			}
			int index = Scenes.Keys.ToList().IndexOf(name);
			// The index passed is the scene's position among Scenes.Keys, where Unity passes the
			// scene's build-settings index.
			foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb)) Message(mb, "OnLevelWasLoaded", index);
		}

		internal static void RequestLevel(string name)
		{
			if (Scenes.ContainsKey(name)) pendingLevel = name;
			else Debug.LogError("Level '" + name + "' couldn't be loaded: the host has not built that scene yet.");
		}

		private static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		/// <summary>Runs one frame: Start, FixedUpdate and physics, Update, coroutines, LateUpdate,
		/// animation and audio, OnGUI, then destroys and level loads.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.Advance(FrameTime);
			Input.NextFrame();
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (Live(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs exactly once per frame because the fixed step equals FrameTime;
			// Unity runs it zero or more times per rendered frame.
			foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb) && mb.started) Call(mb, "FixedUpdate");
			foreach (Rigidbody rb in Components<Rigidbody>()) rb.Step(FrameTime);
			Physics.Contacts(Components<Collider>());
			foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb) && mb.started) Call(mb, "Update");
			RunCoroutines();
			foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb) && mb.started) Call(mb, "LateUpdate");
			foreach (Animation a in Components<Animation>()) a.Advance(FrameTime);
			foreach (AudioSource a in Components<AudioSource>()) a.Advance(FrameTime);
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb) && mb.started) Call(mb, "OnGUI");
			GUI.EndFrame();
			for (int i = 0; i < doomed.Count; i++)
			{
				if (doomed[i].Value > Time.time) continue;
				DestroyNow(doomed[i].Key);
				doomed.RemoveAt(i--);
			}
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(o => o.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		private static List<T> Components<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T && !c.destroyed) found.Add((T)c);
			return found;
		}

		// ---- messages ----

		private static MethodInfo Method(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = candidate.GetParameters().Length;
					if (candidate.Name == name && (n == 0 || (withArgument && n == 1))) { m = candidate; if (n == (withArgument ? 1 : 0)) break; }
				}
			methods[key] = m;
			return m;
		}

		internal static object Invoke(MonoBehaviour mb, string name, object value, bool withArgument)
		{
			MethodInfo m = Method(mb.GetType(), name, withArgument);
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : null); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static bool Message(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Method(mb.GetType(), name, true);
			if (m == null) return false;
			IEnumerator routine = Invoke(mb, name, value, true) as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine, name);
			return true;
		}

		internal static bool Message(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour && !c.destroyed) received |= Message((MonoBehaviour)c, name, value);
			return received;
		}

		internal static void Call(Behaviour b, string name)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || Method(mb.GetType(), name, false) == null) return;
			IEnumerator routine = Invoke(mb, name, null, false) as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine, name);
		}

		public static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			Step(co);
			if (!co.done) routines.Add(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			co.lastStepFrame = FrameCount;
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
				co.current = co.routine.Current;
				if (co.current is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)co.current).seconds;
				else if (co.current is IEnumerator) co.current = StartCoroutine(co.owner, (IEnumerator)co.current, null);
			}
			catch (Exception e)
			{
				co.done = true;
				LogException(e);
			}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in routines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				if (co.done || co.lastStepFrame == FrameCount) continue;
				bool ready = co.current is WaitForSeconds ? Time.time >= co.waitUntil - 1e-4f
					: co.current is Coroutine ? ((Coroutine)co.current).done : true;
				if (ready) Step(co);
			}
			routines.RemoveAll(r => r.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in routines)
				if (co.owner == owner && co.methodName == name) co.done = true;
		}

		// ---- creating and destroying ----

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().ToList())
					foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
				foreach (Transform t in go.transform.SelfAndDescendants().ToList()) t.gameObject.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) DestroyNow(comp.gameObject);
				else { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
				return;
			}
			obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static Object Instantiate(Object original)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null) return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<MonoBehaviour> added = new List<MonoBehaviour>();
			foreach (Transform t in source.transform.SelfAndDescendants())
			{
				GameObject from = t.gameObject;
				GameObject to = new GameObject(from.name, true) { tag = from.tag, layer = from.layer };
				to.activeSelfFlag = from.activeSelfFlag;
				map[from] = to;
				foreach (Component c in from.components)
				{
					Component copy = (Component)c.ShallowCopy();
					copy.owner = to;
					copy.CopiedFrom(c);
					to.components.Add(copy);
					map[c] = copy;
					if (copy is Transform) to.transform = (Transform)copy;
					MonoBehaviour mb = copy as MonoBehaviour;
					if (mb != null) { mb.awoken = false; mb.started = false; added.Add(mb); }
				}
			}
			foreach (Object copy in map.Values)
			{
				if (copy is Transform) ((Transform)copy).children = new List<Transform>();
				for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(copy) as Object;
						Object mapped;
						if ((object)value != null && map.TryGetValue(value, out mapped)) f.SetValue(copy, mapped);
					}
			}
			foreach (Object copy in map.Values)
			{
				Transform t = copy as Transform;
				if (t != null && t.parent != null) t.parent.children.Add(t);
			}
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			if (root.transform.parent != null)
			{
				Vector3 p = root.transform.position;
				Quaternion r = root.transform.rotation;
				root.transform.parent.children.Remove(root.transform);
				typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(root.transform, null);
				root.transform.position = p;
				root.transform.rotation = r;
			}
			foreach (MonoBehaviour mb in added) ComponentAdded(mb);
			return comp != null ? map[comp] : root;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object current;
		internal int lastStepFrame;
		internal float waitUntil;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Not waited on here: the coroutine pass treats this like yield null and resumes the routine
	/// at the next frame's coroutine step, while Unity resumes it after the next fixed update.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	/// <summary>
	/// Likewise resumed at the next frame's coroutine step, not at the end of the current frame as
	/// in Unity.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
