// The engine's part of the Unity stand-in: the frame loop (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, SendMessage, scene loading from the host's scene
// list, prefabs from the host's prefab list, Instantiate as a deep copy, and the blank filling of the
// inspector fields that a saved scene or prefab would have set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene name to the code that builds its objects (the host's scene list).</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Resources path to the code that builds the prefab (the host's prefab list).</summary>
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		/// <summary>Sizes of inspector arrays, by "Type.field".</summary>
		public static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>();
		/// <summary>Inspector fields, by "Type.field", that the saved scene or prefab leaves empty (the code finds them at run time).</summary>
		public static readonly HashSet<string> EmptyFields = new HashSet<string>();
		/// <summary>
		/// Every frame is exactly 1/60 s of game time, whatever the host's real pace, whereas
		/// Unity's frame times vary with the device.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		public static bool QuitRequested { get; internal set; }

		static readonly List<GameObject> live = new List<GameObject>();
		static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static List<GameObject> building;
		static bool buildingAsset;
		static string pendingScene;
		static AsyncOperation pendingAsync;
		static int asyncFrames;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time, rate; }

		/// <summary>Clears every object, timer and setting, for a new run in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject g in live.ToList()) if (g.transform.parent == null) DestroyNow(g);
			live.Clear(); prefabCache.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
			pendingScene = null; pendingAsync = null; QuitRequested = false;
			Time.Reset(); Input.Clear(); Physics.Clear();
			Application.loadedLevelName = "";
		}

		internal static IEnumerable<GameObject> Live() { return live.Where(g => !g.destroyed); }
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in Live().Where(g => g.activeInHierarchy).ToList())
			{
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToList())
					if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabledSelf)) yield return c;
			}
		}

		internal static void Register(GameObject g)
		{
			if (building != null) { building.Add(g); g.isAsset = buildingAsset; g.filledBlanks = true; }
			if (!g.isAsset) live.Add(g);
		}

		// ---------- scenes and prefabs ----------

		/// <summary>Loads a scene from the host's list at once (the first scene, or the end of a frame).</summary>
		public static void LoadScene(string name)
		{
			if (!Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' is not in the host's scene list"); return; }
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			Time.levelStart = Time.time;
			List<GameObject> made = Build(Scenes[name], false);
			Awaken(made);
			// OnLevelWasLoaded always gets 0 here, not the scene's build index that Unity passes.
			// It reaches every active live object, including ones kept from the previous scene.
			foreach (GameObject g in Live().ToList()) if (g.activeInHierarchy) Send(g, "OnLevelWasLoaded", 0, false);
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingScene = name; pendingAsync = op; asyncFrames = 0;
		}

		/// <summary>The prefab of the host's list at a Resources path, built once, as an asset.</summary>
		public static GameObject Prefab(string path)
		{
			GameObject p;
			if (prefabCache.TryGetValue(path, out p)) return p;
			Func<GameObject> make;
			if (!Prefabs.TryGetValue(path, out make)) return null;
			GameObject root = null;
			Build(() => root = make(), true);
			prefabCache[path] = root;
			return root;
		}

		static List<GameObject> Build(Action make, bool asset)
		{
			List<GameObject> outer = building; bool outerAsset = buildingAsset;
			building = new List<GameObject>(); buildingAsset = asset;
			List<GameObject> made = building;
			try
			{
				make();
				for (int i = 0; i < made.Count; i++)
					foreach (Component c in made[i].components.ToList()) Fill(c, made, asset, 0);
			}
			finally { building = outer; buildingAsset = outerAsset; }
			return made;
		}

		/// <summary>Kit and engine types (namespaced, or NGUI's UI*/Tween* names) as opposed to the game's own.</summary>
		public static bool IsKitType(Type t)
		{
			return t.Namespace != null || Regex.IsMatch(t.Name, "^(UI[A-Z]|Tween[A-Z]|SpringPanel|NGUI|iTween)");
		}

		static Type Concrete(Type t)
		{
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t == typeof(Texture)) return typeof(Texture2D);
			return t.IsAbstract ? null : t;
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.Name.Contains("<")
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField)));
		}

		static IEnumerable<FieldInfo> OwnFields(Type t)
		{
			for (; t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// Fills what the saved scene or prefab would have set: blank objects for null object fields,
		// sized arrays, empty strings and lists. Only the game's own components are filled.
		static void Fill(Component c, List<GameObject> made, bool asset, int depth)
		{
			if (IsKitType(c.GetType()) || depth > 3) return;
			foreach (FieldInfo f in OwnFields(c.GetType()).Where(Serialized))
			{
				// In Unity these fields hold what the saved scene or prefab set. Here any null one
				// gets a blank value unless EmptyFields lists it, and an array gets the length
				// ArraySizes gives it (0 when it is not listed).
				if (f.GetValue(c) != null || EmptyFields.Contains(c.GetType().Name + "." + f.Name)) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft.IsArray)
				{
					int n; ArraySizes.TryGetValue(c.GetType().Name + "." + f.Name, out n);
					Array arr = Array.CreateInstance(ft.GetElementType(), n);
					for (int i = 0; i < n; i++) arr.SetValue(BlankValue(c, ft.GetElementType(), f.Name + i, made, asset, depth), i);
					f.SetValue(c, arr);
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, BlankValue(c, ft, f.Name, made, asset, depth));
			}
		}

		static object BlankValue(Component owner, Type t, string name, List<GameObject> made, bool asset, int depth)
		{
			if (!typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : null;
			if (typeof(Component).IsAssignableFrom(t) && !IsKitType(t))
			{
				// The game's own component: the one the scene or prefab holds, if any.
				foreach (GameObject g in made.Concat(asset ? Enumerable.Empty<GameObject>() : Live()))
					foreach (Component c in g.components) if (t.IsInstanceOfType(c)) return c;
				if (asset) return null;
			}
			Type ct = Concrete(t);
			if (ct == null) return null;
			if (ct == typeof(GameObject) || typeof(Component).IsAssignableFrom(ct))
			{
				GameObject g = new GameObject(name);
				g.transform.SetParent(owner.transform, false);
				if (ct == typeof(GameObject)) return g;
				if (ct == typeof(Transform)) return g.transform;
				Component added = g.AddComponent(ct);
				Fill(added, made, asset, depth + 1);
				return added;
			}
			if (ct.GetConstructor(Type.EmptyTypes) == null) return null;
			Object o = (Object)Activator.CreateInstance(ct);
			o.name = name;
			return o;
		}

		/// <summary>GetComponent on a scene or prefab object for a missing engine or kit type adds a blank one.</summary>
		internal static Component BlankComponent(GameObject g, Type t)
		{
			// Unity's GetComponent gives null for a missing component. Here, on objects built from
			// a scene or prefab, a missing engine or kit component is added blank instead, and a
			// Renderer or Collider request adds a MeshRenderer or BoxCollider. Other abstract
			// types still give null.
			if (!g.filledBlanks || !typeof(Component).IsAssignableFrom(t) || !IsKitType(t)) return null;
			Type ct = Concrete(t);
			return ct == null ? null : g.AddComponent(ct);
		}

		// ---------- components and activation ----------

		internal static Component AddComponent(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = g;
			g.components.Add(c);
			if (building == null && g.activeInHierarchy) Wake(c);
			return c;
		}

		static void Awaken(List<GameObject> made)
		{
			foreach (GameObject g in made) if (!g.destroyed && g.activeInHierarchy) foreach (Component c in g.components.ToList()) Wake(c);
		}

		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabledSelf && !c.destroyed && c.go.activeInHierarchy) Call(mb, "OnEnable");
		}

		static void Sleep(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb, x => true);
			if (mb.enabledSelf && mb.awoken) Call(mb, "OnDisable");
		}

		internal static void SetActive(GameObject g, bool value)
		{
			bool was = g.activeInHierarchy;
			g.selfActive = value;
			ActiveChanged(g, was);
		}

		internal static void ActiveChanged(GameObject g, bool wasActive)
		{
			if (building != null || g.activeInHierarchy == wasActive) return;
			foreach (GameObject d in Subtree(g))
			{
				if (wasActive) { if (SelfActiveUpTo(d, g)) foreach (Component c in d.components.ToList()) Sleep(c); }
				else if (d.activeInHierarchy) foreach (Component c in d.components.ToList()) Wake(c);
			}
		}

		static bool SelfActiveUpTo(GameObject d, GameObject top)
		{
			for (Transform t = d.transform; t != null; t = t.parent) { if (t.gameObject == top) break; if (!t.gameObject.selfActive) return false; }
			return true;
		}

		static List<GameObject> Subtree(GameObject g)
		{
			List<GameObject> list = new List<GameObject> { g };
			for (int i = 0; i < list.Count; i++) foreach (Transform c in list[i].transform.Children()) list.Add(c.gameObject);
			return list;
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledSelf == value) return;
			b.enabledSelf = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || building != null || b.go == null || !b.go.activeInHierarchy || !mb.awoken) return;
			Call(mb, value ? "OnEnable" : "OnDisable");
		}

		// ---------- messages ----------

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo Find(Type t, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(t, out byName)) methods[t] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type s = t; s != null && m == null; s = s.BaseType)
				m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return byName[name] = m;
		}

		/// <summary>Calls a message on a component by name, as Unity does; an exception is logged and the frame goes on.</summary>
		internal static object Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
				object r = m.Invoke(c, args);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
				return r;
			}
			catch (TargetInvocationException e) { LogException(e.InnerException, c, name); }
			catch (Exception e) { LogException(e, c, name); }
			return null;
		}

		static object Convert(object arg, Type t)
		{
			if (arg == null || t.IsInstanceOfType(arg)) return arg;
			try { return System.Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture); } catch { return arg; }
		}

		static void LogException(Exception e, Component c, string name)
		{
			string where = string.Join("\n", (e.StackTrace ?? "").Split('\n').Take(4));
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + c.GetType().Name + "." + name + " on " + c.name + ")\n" + where);
		}

		/// <summary>SendMessage: calls the method on every enabled-or-not script of the object; true if one had it.</summary>
		internal static bool Send(GameObject g, string name, object arg, bool any)
		{
			bool found = false;
			foreach (Component c in g.components.ToList())
			{
				if (c.destroyed || !(c is MonoBehaviour) || Find(c.GetType(), name) == null) continue;
				found = true;
				Call(c, name, arg);
			}
			return found;
		}

		// ---------- coroutines and invokes ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine existing = coroutines.FirstOrDefault(x => x.root == routine);
			if (existing != null) return existing;
			Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			co.waitFor = null; co.endOfFrame = false; co.waitUntil = 0;
			while (!co.done && co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e, co.owner, co.methodName ?? "coroutine"); moved = false; co.stack.Clear(); }
				if (!moved) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine || y is CustomYieldInstruction || y is AsyncOperation) co.waitFor = y;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.done || co.owner == null || !co.owner.go.activeInHierarchy || co.steppedFrame == Time.frameCount) return false;
			if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
			if (co.waitFor is CustomYieldInstruction) return !((CustomYieldInstruction)co.waitFor).keepWaiting;
			if (co.waitFor is AsyncOperation) return ((AsyncOperation)co.waitFor).isDone;
			return Time.time >= co.waitUntil;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == (object)owner && i.method == method); }

		// ---------- instantiate and destroy ----------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) { Object copy = original.CloneShallow(); copy.destroyed = false; copy.name = original.name + "(Clone)"; return copy; }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			root.transform.localScale = src.transform.lossyScale;
			foreach (KeyValuePair<Object, Object> p in map.ToList())
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			List<GameObject> made = map.Values.OfType<GameObject>().ToList();
			Awaken(made);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, filledBlanks = src.filledBlanks };
			g.selfActive = src.selfActive;
			map[src] = g; map[src.transform] = g.transform;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				if (c is Behaviour) ((Behaviour)n).enabledSelf = ((Behaviour)c).enabledSelf;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.Children()) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		// Kit types keep all their state; the game's own components copy what Unity serializes.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool kit = IsKitType(src.GetType());
			foreach (FieldInfo f in kit ? KitFields(src.GetType()) : OwnFields(src.GetType()))
			{
				if (f.IsStatic || (!kit && !Serialized(f))) continue;
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		// An engine or kit component's state (a collider's size, a body's flags), up to the engine's base classes.
		static IEnumerable<FieldInfo> KitFields(Type t)
		{
			for (; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(CopyValue(x, map));
				return l;
			}
			return v;
		}

		internal static void Destroy(Object o, float t)
		{
			if (o != null) toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				List<GameObject> tree = Subtree(g);
				foreach (GameObject d in tree) if (d.activeInHierarchy) foreach (Component c in d.components.ToList()) Sleep(c);
				foreach (GameObject d in tree) foreach (Component c in d.components.ToList()) { if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy"); }
				foreach (GameObject d in tree)
				{
					d.destroyed = true;
					foreach (Component c in d.components) { c.destroyed = true; if (c is MonoBehaviour) Forget((MonoBehaviour)c); }
					live.Remove(d);
				}
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null && !(comp is Transform))
			{
				if (comp.go != null && comp.go.activeInHierarchy) Sleep(comp);
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken) Call(comp, "OnDestroy");
				comp.destroyed = true;
				if (comp.go != null) comp.go.components.Remove(comp);
				if (comp is MonoBehaviour) Forget((MonoBehaviour)comp);
				return;
			}
			o.destroyed = true;
		}

		static void Forget(MonoBehaviour mb)
		{
			StopCoroutines(mb, c => true);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		// ---------- the frame ----------

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in live.ToList())
				if (g.activeInHierarchy) foreach (Component c in g.components) if (c is MonoBehaviour && ((MonoBehaviour)c).enabledSelf && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Message(List<MonoBehaviour> list, string name)
		{
			foreach (MonoBehaviour mb in list) if (!mb.destroyed && mb.enabledSelf && mb.go.activeInHierarchy && mb.started) Call(mb, name);
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Time.Advance(FrameTime);
			List<MonoBehaviour> list = Running();
			foreach (MonoBehaviour mb in list)
				if (!mb.started && !mb.destroyed && mb.enabledSelf && mb.go.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate and one physics step run exactly once per frame here, whereas Unity runs
			// them zero or more times per frame at its fixed timestep.
			Message(list, "FixedUpdate");
			Physics.Step(Time.fixedDeltaTime * Time.timeScale);
			Message(list, "Update");
			foreach (InvokeEntry i in invokes.ToList())
			{
				if (!invokes.Contains(i) || Time.time < i.time) continue;
				if (i.rate < 0) invokes.Remove(i); else i.time += Math.Max(i.rate, 0.0001f);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			foreach (Coroutine co in coroutines.ToList()) if (!co.endOfFrame && Ready(co)) Step(co);
			Message(list, "LateUpdate");
			// WaitForEndOfFrame resumes here just after LateUpdate with nothing drawn, whereas
			// Unity resumes it after the frame is rendered.
			foreach (Coroutine co in coroutines.ToList()) if (co.endOfFrame && !co.done && co.owner != null && co.owner.go.activeInHierarchy) Step(co);
			foreach (KeyValuePair<Object, float> d in toDestroy.ToList())
				if (Time.time >= d.Value) { toDestroy.Remove(d); DestroyNow(d.Key); }
			// A requested load happens at the end of the frame. An async one waits for the second
			// frame end at which allowSceneActivation is true, whereas Unity's wait depends on how
			// long loading takes.
			if (pendingScene != null && (pendingAsync == null || (pendingAsync.allowSceneActivation && ++asyncFrames > 1)))
			{
				string scene = pendingScene; AsyncOperation op = pendingAsync;
				pendingScene = null; pendingAsync = null;
				LoadScene(scene);
				if (op != null) op.loaded = true;
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames for the given seconds of real frame time.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameTime - 0.001f);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		/// <summary>Ends the run as Unity does: OnApplicationQuit, then the preferences are written.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Running()) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		/// <summary>The scene's active objects, top down, for the host's `show`.</summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject root in Live().Where(g => g.transform.parent == null).ToList())
				foreach (GameObject g in Depth(root)) if (g.activeInHierarchy) yield return g;
		}

		// Each object before its children, so the listing reads as a tree.
		static IEnumerable<GameObject> Depth(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.Children().ToList()) foreach (GameObject d in Depth(c.gameObject)) yield return d;
		}

		/// <summary>The enabled component of the given type name on an active object (of that name, if given), for the host's `tap`.</summary>
		public static Component FindActive(string typeName, string objectName = null)
		{
			return ActiveObjects().Where(g => objectName == null || g.name == objectName).SelectMany(g => g.components)
				.FirstOrDefault(c => c.GetType().Name == typeName && (!(c is Behaviour) || ((Behaviour)c).enabledSelf));
		}

		/// <summary>Calls a public method by name as a tapped button's event delegate does; false if the component has none.</summary>
		public static bool Invoke(Component c, string method, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), method);
			if (m == null || !m.IsPublic) return false;
			Call(c, method, arg);
			return true;
		}

		/// <summary>The device sends the app to the background (true) or brings it back (false): OnApplicationPause.</summary>
		public static void Pause(bool pause) { foreach (MonoBehaviour mb in Running()) Call(mb, "OnApplicationPause", pause); }
	}
}
