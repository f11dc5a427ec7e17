// Stand-in for the engine's player loop and scene loader: the host (the start, a test) drives it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		// Real seconds per frame.
		public static float FrameTime = 0.02f;
		// The build order (each scene's index), a host setting.
		public static string[] BuildOrder = DefaultBuildOrder();
		public static bool IsEditor;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		// What the scripts threw; the loop logs it and goes on, as the engine does.
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static event Action Resetting;
		internal static event Action LevelUnloading;
		internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static List<MonoBehaviour> deferred;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static string pendingLoad;
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingAdditive = new List<KeyValuePair<string, AsyncOperation>>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static double gameTime, fixedTime;
		// What outside services (a plugin's dialog) answer at the next frame.
		static readonly List<Action> later = new List<Action>();

		static string[] DefaultBuildOrder()
		{
			return new[] { "RBRSplashScreen", "RBRMainMenu", "RBRChapterSelect", "RBRShop", "RBRPremiumShop", "RBROptions", "RBRDiary",
				"RBRCutscene", "RBRLoadout", "RBRGameplay", "RBRLoading", "RBRScore", "RBREndlessSelect" };
		}

		// ---- the host's side ----

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); routines.Clear(); destroyQueue.Clear();
			pendingAdditive.Clear(); touching.Clear(); scenes.Clear(); Assets.Clear(); OpenedUrls.Clear(); Errors.Clear(); later.Clear();
			deferred = null; pendingLoad = null; gameTime = fixedTime = 0;
			Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1; Time.realtimeSinceStartup = 0;
			Application.loadedLevelName = ""; BuildOrder = DefaultBuildOrder(); IsEditor = false; QuitRequested = false;
			QualitySettings.currentLevel = QualityLevel.Fantastic; Shader.globalMaximumLOD = 600;
			Screen.sleepTimeout = SleepTimeout.SystemSetting; iPhoneSettings.screenCanDarken = true;
			if (Resetting != null) Resetting();
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
		public static void RegisterResource(string path, Object asset) { Assets[path] = asset; }

		// A template outside the running scene (a prefab): it gets no messages; Instantiate makes live copies.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		// A prefab registered under its Resources path.
		public static GameObject Resource(string path)
		{
			GameObject go = Prefab(path.Substring(path.LastIndexOf('/') + 1));
			Assets[path] = go;
			return go;
		}

		// Creates objects as a scene load does: fields are set first, Awake and OnEnable come when the builder is done.
		public static void Build(Action builder)
		{
			List<MonoBehaviour> outer = deferred;
			deferred = new List<MonoBehaviour>();
			try { builder(); }
			finally
			{
				List<MonoBehaviour> built = deferred;
				deferred = outer;
				foreach (MonoBehaviour mb in built)
				{
					if (outer != null) outer.Add(mb);
					else if (!mb.destroyed && mb.gameObject.Live) Wake(mb);
				}
			}
		}

		// One frame: the fixed steps that game time has reached, then Update, coroutines, destruction and scene loads.
		public static void Step()
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += FrameTime;
			double dt = FrameTime * Time.timeScale;
			gameTime += dt;
			SetTime(gameTime, dt);
			RunLater();
			RunStarts();
			// Every fixed step that game time has passed runs in this frame, however many there
			// are. Unity limits them with its maximum allowed timestep, so a long frame there runs
			// fewer FixedUpdate calls.
			while (fixedTime + FixedStep <= gameTime + 1e-7)
			{
				fixedTime += FixedStep;
				SetTime(fixedTime, FixedStep);
				RunStarts();
				Broadcast("FixedUpdate");
				Triggers();
			}
			SetTime(gameTime, dt);
			RunStarts();
			MouseOver();
			Broadcast("Update");
			StepRoutines();
			EndOfFrame();
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-6);
			for (int i = 0; i < frames; i++) Step();
		}

		// Steps until the condition holds; false if it did not within the given real seconds.
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds / FrameTime);
			for (int i = 0; i < frames; i++)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		// The device pausing or resuming the app.
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", new object[] { paused }); }

		// ---- objects ----

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < objects.Count; i++)
				if (objects[i].Live) yield return objects[i];
		}

		internal static T FindLiveComponent<T>() where T : Component
		{
			foreach (GameObject go in LiveObjects())
			{
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Add(mb);
			if (deferred != null) deferred.Add(mb);
			else if (mb.gameObject.Live) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				pendingStart.Add(mb);
				Send(mb, "Awake", NoArgs);
			}
			if (!mb.enabledSent && !mb.destroyed && mb.gameObject.Live)
			{
				mb.enabledSent = true;
				Send(mb, "OnEnable", NoArgs);
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf == value) return;
			go.activeSelf = value;
			if (!go.InScene) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (value)
				{
					if (deferred != null) deferred.Add(mb);
					else Wake(mb);
				}
				else if (mb.enabledSent)
				{
					mb.enabledSent = false;
					Send(mb, "OnDisable", NoArgs);
					StopRoutines(mb);
				}
			}
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a component comes back as the same object,
			// whereas Unity's Instantiate makes a copy of any Object, such as a material.
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CloneTree(source, null, map, pairs, made);
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in made)
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					behaviours.Add(mb);
					if (deferred != null) deferred.Add(mb);
					else if (go.Live && !mb.destroyed) Wake(mb);
				}
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelf = src.activeSelf;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			map[src] = go;
			map[src.transform] = t;
			made.Add(go);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, t, map, pairs, made);
			return go;
		}

		// ---- copying fields as the engine serializes them ----

		static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly stubs = typeof(Engine).Assembly;

		static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] found;
			if (copiedFields.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					bool own = k.Assembly == stubs;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType)) continue;
					if (!own && (!f.IsPublic || f.IsInitOnly)) continue;
					list.Add(f);
				}
			found = list.ToArray();
			copiedFields[type] = found;
			return found;
		}

		// What the engine keeps of a field: simple values, engine types, object references, one-dimensional arrays and
		// lists of those, and [Serializable] classes. Multi-dimensional arrays, dictionaries and delegates are not kept.
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			// A null field stays null in the copy, also when its type is a [Serializable] class,
			// whereas Unity's serializer gives such a field a fresh default instance.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			object inst = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, inst, map);
			return inst;
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null && t <= 0) go.pendingDestroy = true;
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, t <= 0 ? -1 : Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Disable(c as MonoBehaviour);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy", NoArgs);
					}
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform here only marks it destroyed, whereas Unity refuses to
			// destroy a Transform and logs an error.
			if (comp == null || comp is Transform) { obj.destroyed = true; return; }
			MonoBehaviour b = comp as MonoBehaviour;
			Disable(b);
			if (b != null && b.awoken && !b.destroyed) Send(b, "OnDestroy", NoArgs);
			comp.destroyed = true;
			comp.gameObject.components.Remove(comp);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb == null || mb.destroyed) return;
			if (mb.enabledSent)
			{
				mb.enabledSent = false;
				Send(mb, "OnDisable", NoArgs);
			}
			StopRoutines(mb);
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, tree);
		}

		static void EndOfFrame()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				KeyValuePair<Object, double> e = destroyQueue[i];
				if (e.Value >= 0 && e.Value > gameTime + 1e-7) continue;
				destroyQueue.RemoveAt(i--);
				DestroyNow(e.Key);
			}
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadNow(name);
			}
			while (pendingAdditive.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> load = pendingAdditive[0];
				pendingAdditive.RemoveAt(0);
				BuildScene(load.Key);
				load.Value.isDone = true;
			}
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			if (!additive) { pendingLoad = name; return null; }
			AsyncOperation op = new AsyncOperation();
			pendingAdditive.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.InScene && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			if (LevelUnloading != null) LevelUnloading();
			Application.loadedLevelName = name;
			BuildScene(name);
		}

		static void BuildScene(string name)
		{
			Action builder;
			// A name with no registered builder leaves an empty scene, because LoadNow has already
			// destroyed the old one. Unity does not load a level missing from the build: it logs
			// an error and keeps the current scene.
			if (scenes.TryGetValue(name, out builder)) Build(builder);
		}

		// ---- messages ----

		static readonly object[] NoArgs = new object[0];
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The most-derived method of that name, public or not; a receiver without a parameter also takes one value.
		static MethodInfo FindMessage(Type type, string name, int argc)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, argc), out found)) return found;
			MethodInfo fallback = null;
			for (Type k = type; k != null && k != typeof(MonoBehaviour) && found == null; k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argc) { found = m; break; }
					if (n == 0 && fallback == null) fallback = m;
				}
			found = found ?? fallback;
			methods[(type, name, argc)] = found;
			return found;
		}

		static bool Send(MonoBehaviour mb, string name, object[] args)
		{
			object unused;
			return Send(mb, name, args, out unused);
		}

		static bool Send(MonoBehaviour mb, string name, object[] args, out object result)
		{
			result = null;
			MethodInfo m = FindMessage(mb.GetType(), name, args.Length);
			if (m == null) return false;
			try { result = m.Invoke(mb, m.GetParameters().Length == 0 ? NoArgs : args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb, name); }
			catch (ArgumentException e) { Report(e, mb, name); }
			return true;
		}

		static void Report(Exception e, MonoBehaviour mb, string where)
		{
			Errors.Add(e);
			string[] stack = (e.StackTrace ?? "").Split('\n');
			Debug.LogError(e.GetType().Name + " in " + mb.GetType().Name + "." + where + ": " + e.Message + (stack.Length > 0 ? "\n" + stack[0] : ""));
		}

		internal static bool SendMessage(GameObject go, string name, object[] args)
		{
			if (!go.Live) return false;
			bool received = false;
			if (args.Length == 1 && args[0] == null) args = NoArgs;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) received |= Send(mb, name, args);
			}
			return received;
		}

		internal static void SendToAll(string name, object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.gameObject.Live) Send(mb, name, args);
		}

		static void Broadcast(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.gameObject.Live) Send(mb, name, NoArgs);
		}

		internal static void Later(Action answer) { later.Add(answer); }

		static void RunLater()
		{
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action answer in due)
			{
				try { answer(); }
				catch (Exception e) { Errors.Add(e); Debug.LogError(e.GetType().Name + " in a plugin's answer: " + e.Message); }
			}
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 100 && pendingStart.Count > 0; guard++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in pendingStart.ToArray())
				{
					if (mb.destroyed) { pendingStart.Remove(mb); continue; }
					if (!mb.gameObject.Live) continue;
					pendingStart.Remove(mb);
					mb.started = true;
					any = true;
					object result;
					Send(mb, "Start", NoArgs, out result);
					IEnumerator routine = result as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine);
				}
				if (!any) break;
			}
		}

		static void SetTime(double t, double dt)
		{
			Time.time = (float)t;
			Time.deltaTime = (float)dt;
		}

		// ---- coroutines ----

		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public double resumeAt;
			public int yieldedFrame;
			public Coroutine handle = new Coroutine();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Routine r = new Routine { owner = mb };
			if (mb.destroyed || !mb.gameObject.Live || routine == null)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.gameObject.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			r.stack.Push(routine);
			if (Advance(r)) routines.Add(r);
			return r.handle;
		}

		// Runs the routine to its next yield; false when it has ended.
		static bool Advance(Routine r)
		{
			while (true)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e, r.owner, "coroutine"); r.handle.done = true; return false; }
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { r.handle.done = true; return false; }
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { r.stack.Push(nested); continue; }
				r.wait = y;
				r.yieldedFrame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) r.resumeAt = Time.time + w.seconds;
				return true;
			}
		}

		static bool Ready(Routine r)
		{
			if (r.yieldedFrame >= Time.frameCount) return false;
			if (r.wait is WaitForSeconds) return gameTime + 1e-6 >= r.resumeAt;
			AsyncOperation op = r.wait as AsyncOperation;
			if (op != null) return op.isDone;
			Coroutine c = r.wait as Coroutine;
			if (c != null) return c.done;
			return true;
		}

		static void StepRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done) continue;
				if (r.owner.destroyed || !r.owner.gameObject.Live) { r.handle.done = true; continue; }
				if (Ready(r) && !Advance(r)) r.handle.done = true;
			}
			routines.RemoveAll(r => r.handle.done);
		}

		static void StopRoutines(MonoBehaviour mb)
		{
			foreach (Routine r in routines)
				if (r.owner == (object)mb) r.handle.done = true;
		}

		// ---- triggers and the pointer ----

		struct Box
		{
			public Collider collider;
			public Vector3 center, half;
		}

		static Box BoxOf(Collider c)
		{
			Transform t = c.transform;
			BoxCollider b = c as BoxCollider;
			Vector3 size = b != null ? b.size : Vector3.one, ctr = b != null ? b.center : Vector3.zero, s = t.lossyScale;
			Vector3 h = new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2);
			Quaternion r = t.rotation;
			Vector3 ex = r * new Vector3(1, 0, 0), ey = r * new Vector3(0, 1, 0), ez = r * new Vector3(0, 0, 1);
			return new Box
			{
				collider = c,
				center = t.TransformPoint(ctr),
				half = new Vector3(
					Math.Abs(ex.x) * h.x + Math.Abs(ey.x) * h.y + Math.Abs(ez.x) * h.z,
					Math.Abs(ex.y) * h.x + Math.Abs(ey.y) * h.y + Math.Abs(ez.y) * h.z,
					Math.Abs(ex.z) * h.x + Math.Abs(ey.z) * h.y + Math.Abs(ez.z) * h.z)
			};
		}

		static bool Usable(Collider c) { return c.enabled && !c.destroyed && c.gameObject.Live && !c.gameObject.pendingDestroy; }

		static List<Box> Boxes()
		{
			List<Box> boxes = new List<Box>();
			foreach (GameObject go in objects)
			{
				if (!go.Live || go.pendingDestroy) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && Usable(col)) boxes.Add(BoxOf(col));
				}
			}
			return boxes;
		}

		// Overlapping enabled colliders: OnTriggerEnter on both in the first step of the overlap, OnTriggerStay after.
		static void Triggers()
		{
			// Any two enabled colliders count as overlapping by their axis-aligned bounds, so a
			// rotated box grows to the box around it, and no trigger flag or rigidbody is needed.
			// Unity tests the real shapes and reports triggers only when at least one collider is
			// a trigger and a rigidbody is involved.
			List<Box> boxes = Boxes();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			object[] toA = new object[1], toB = new object[1];
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Box a = boxes[i], b = boxes[j];
					if (Math.Abs(a.center.x - b.center.x) > a.half.x + b.half.x || Math.Abs(a.center.y - b.center.y) > a.half.y + b.half.y
						|| Math.Abs(a.center.z - b.center.z) > a.half.z + b.half.z) continue;
					if (a.collider.gameObject.Root == b.collider.gameObject.Root) continue;
					if (!Usable(a.collider) || !Usable(b.collider)) continue;
					var pair = (a.collider, b.collider);
					now.Add(pair);
					// A pair that stops overlapping just drops out of touching with no message,
					// whereas Unity sends OnTriggerExit to both colliders at that point.
					string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
					toA[0] = b.collider;
					SendMessage(a.collider.gameObject, message, toA);
					if (!Usable(b.collider)) continue;
					toB[0] = a.collider;
					SendMessage(b.collider.gameObject, message, toB);
				}
			touching = now;
		}

		static Camera MainCamera()
		{
			Camera any = null;
			foreach (GameObject go in LiveObjects())
			{
				Camera c = go.GetComponent<Camera>();
				if (c == null) continue;
				if (go.tag == "MainCamera") return c;
				if (any == null) any = c;
			}
			return any;
		}

		// The collider under the pointer (nearest along the camera's view) gets OnMouseOver each frame.
		static void MouseOver()
		{
			// Only OnMouseOver is sent, whereas Unity also sends OnMouseEnter, OnMouseExit and the
			// OnMouseDown family.
			Camera cam = MainCamera();
			if (cam == null) return;
			Vector3 origin = cam.ScreenToWorldPoint(Input.mousePosition), dir = cam.transform.rotation * new Vector3(0, 0, 1);
			GameObject nearest = null;
			double best = double.MaxValue;
			foreach (Box b in Boxes())
			{
				double t0 = double.MinValue, t1 = double.MaxValue;
				if (!Slab(origin.x, dir.x, b.center.x, b.half.x, ref t0, ref t1) || !Slab(origin.y, dir.y, b.center.y, b.half.y, ref t0, ref t1)
					|| !Slab(origin.z, dir.z, b.center.z, b.half.z, ref t0, ref t1) || t1 < 0) continue;
				if (t0 < best) { best = t0; nearest = b.collider.gameObject; }
			}
			if (nearest != null) SendMessage(nearest, "OnMouseOver", NoArgs);
		}

		static bool Slab(float o, float d, float c, float h, ref double t0, ref double t1)
		{
			if (Math.Abs(d) < 1e-9) return Math.Abs(o - c) <= h;
			double a = (c - h - o) / d, b = (c + h - o) / d;
			if (a > b) { double s = a; a = b; b = s; }
			t0 = Math.Max(t0, a);
			t1 = Math.Min(t1, b);
			return t0 <= t1;
		}
	}
}
