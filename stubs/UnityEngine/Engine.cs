// Stand-in for Unity's player loop (UnityEngine): levels, messages, Instantiate, Invoke,
// coroutines and deferred Destroy. The host registers the levels and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Level index to the code that builds its objects and sets their fields.</summary>
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static bool loading;
		internal static int pendingLevel = -1;
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Timer> timers = new List<Timer>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public Func<bool> ready;
		}

		/// <summary>An object kept outside the scene: it gets no messages and Find skips it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		/// <summary>Destroys the scene, builds level n, runs Awake on all, then Start.</summary>
		public static void LoadLevel(int n)
		{
			pendingLevel = -1;
			Action build;
			if (!levels.TryGetValue(n, out build)) { Debug.LogError("Level " + n + " is not in the build"); return; }
			foreach (GameObject go in objects.Where(o => o.inScene && o.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear();
			timers.Clear();
			destroyQueue.Clear();
			loading = true;
			build();
			loading = false;
			// Awake reaches every component here, including those on inactive objects, unlike
			// Unity, which calls Awake only once an object is active.
			foreach (Component c in Live<Component>(false)) Send(c, "Awake");
			RunStarts();
		}

		/// <summary>One frame: Start, FixedUpdate, the host's input, Update, timers, audio, destroys.</summary>
		public static void Frame(Action input = null)
		{
			Time.now += Time.fixedDeltaTime;
			RunStarts();
			Broadcast("FixedUpdate");
			if (input != null) input();
			Broadcast("Update");
			foreach (Timer t in timers.ToList())
			{
				if (!timers.Contains(t)) continue;
				// Only a destroyed owner drops its timer in this stub; Unity also stops the
				// coroutines of a deactivated object.
				if (t.owner.destroyed) { timers.Remove(t); continue; }
				if (!t.ready()) continue;
				timers.Remove(t);
				if (t.method != null) Send(t.owner, t.method);
				else Step(t.owner, t.routine);
			}
			// Audio blocks are mixed here on the main thread, inside the frame, whereas Unity
			// calls OnAudioFilterRead on its audio thread.
			AudioDevice.Run(Time.now);
			Input.keys.Clear();
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel >= 0) LoadLevel(pendingLevel);
		}

		/// <summary>The scene's components of type T on active objects, enabled ones only unless told.</summary>
		public static List<T> Live<T>(bool activeOnly = true) where T : Component
		{
			return objects.Where(o => o.inScene && (!activeOnly || o.activeInHierarchy))
				.SelectMany(o => o.components.OfType<T>())
				.Where(c => !activeOnly || !(c is Behaviour) || ((Behaviour)(Component)c).enabled).ToList();
		}

		static void RunStarts()
		{
			foreach (Component c in Live<Component>().Where(c => !c.started))
			{
				c.started = true;
				Send(c, "Start");
			}
		}

		static void Broadcast(string message)
		{
			foreach (Component c in Live<Component>().Where(c => c.started)) Send(c, message);
		}

		/// <summary>Calls the method of that name on the component's class or a base, private too.</summary>
		internal static void Send(Component c, string name, params object[] args)
		{
			if (c.destroyed) return;
			var key = (c.GetType(), name, args.Length);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		internal static void Schedule(MonoBehaviour owner, string method, IEnumerator routine, double due)
		{
			timers.Add(new Timer { owner = owner, method = method, routine = routine, ready = () => Time.now >= due - 1e-6 });
		}

		/// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time, a WWW its load.</summary>
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); return; }
			if (!more) return;
			object y = routine.Current;
			// Any yield other than WaitForSeconds or WWW waits one frame in this stub, unlike
			// Unity, where yielding a Coroutine waits for it to finish.
			if (y is WaitForSeconds) Schedule(owner, null, routine, Time.now + ((WaitForSeconds)y).seconds);
			else if (y is WWW) timers.Add(new Timer { owner = owner, routine = routine, ready = () => ((WWW)y).isDone });
			else Schedule(owner, null, routine, Time.now + Time.fixedDeltaTime);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp.gameObject.inScene) Send(comp, "OnDestroy");
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			GameObject go = (GameObject)o;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			if (go.inScene) foreach (Component c in go.components.ToList()) Send(c, "OnDestroy");
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.parent = null;
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>
		/// Unity's copy: the child tree, active state, local transform and name plus "(Clone)"; each
		/// component new, with its serialized fields copied and references into the tree remapped.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (!loading) foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList()) Send(c, "Awake");
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { activeSelf = src.activeSelf };
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localRotation = src.transform.localRotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
					Type ft = f.FieldType;
					// Only value-type, string, Unity object, array and List<> fields are copied
					// here; Unity's Instantiate also copies fields of serializable classes, which
					// keep their new defaults in this stub.
					if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray
						|| (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v is Object && map.TryGetValue(v, out mapped)) return mapped;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(CopyValue(x, map));
				return l;
			}
			return v;
		}
	}
}
