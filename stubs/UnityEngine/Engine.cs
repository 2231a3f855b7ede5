// Stand-in for the engine's player loop: scene objects, messages, frames, Invoke, coroutines,
// Instantiate, Destroy and level loads, plus the host's side (Host). Written from what the game's
// scripts call; it draws nothing, plays no sound and simulates no physics beyond Physics.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }
	internal class Routine { public MonoBehaviour owner; public IEnumerator it; public object wait; public float resumeAt; public int steppedFrame; public bool done; }

	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Action> nextFrame = new List<Action>();
		internal static bool building;
		internal static float time, deltaTime, timeScale = 1f;
		internal static int frame, loadedLevel = -1, pendingLevel = -1;
		internal static AsyncOperation pendingOperation;
		internal static Action<string, object[]> externalCall;
		internal static RuntimePlatform platform;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Reset()
		{
			foreach (GameObject go in objects) foreach (Object o in go.components.Cast<Object>().Append(go)) o.destroyed = true;
			objects.Clear(); invokes.Clear(); routines.Clear(); scenes.Clear(); assets.Clear(); toDestroy.Clear(); nextFrame.Clear();
			building = false; time = deltaTime = 0f; timeScale = 1f; frame = 0; loadedLevel = pendingLevel = -1; pendingOperation = null;
			platform = RuntimePlatform.WindowsWebPlayer; Input.Reset(); GUIState.Reset(); PlayerPrefs.DeleteAll(); Physics.overlaps.Clear();
			Host.Sounds.Clear(); Host.Errors.Clear();
		}

		// ---- messages ----
		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[key] = found;
		}

		internal static bool Has(MonoBehaviour b, string name) { return Method(b.GetType(), name) != null; }

		internal static object Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return null;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
				// Only Start and OnPostRender that return IEnumerator are run as coroutines here.
				// Unity also runs collision and trigger messages declared that way as coroutines,
				// and in this stub such a method would return its iterator without its body ever
				// running.
				if (result is IEnumerator e && (name == "Start" || name == "OnPostRender")) b.StartCoroutine(e);
				return result;
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogError(ex.InnerException.GetType().Name + " in " + b.GetType().Name + "." + name + ": " + ex.InnerException.Message + "\n" + ex.InnerException.StackTrace);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed && Has(b, name)) { received = true; Call(b, name, value); }
			return received;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToList())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (!b.destroyed && b.enabled && b.started && go.activeInHierarchy) yield return b;
		}

		static void Dispatch(string name)
		{
			RunStarts();
			foreach (MonoBehaviour b in Live()) if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, name, null);
		}

		static void RunStarts()
		{
			foreach (GameObject go in objects.ToList())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (b.awoken && !b.started && !b.destroyed && b.enabled && go.activeInHierarchy) { b.started = true; Call(b, "Start", null); }
		}

		// ---- activation ----
		internal static void Wake(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
			{
				if (!go.activeInHierarchy) return;
				if (b.destroyed) continue;
				if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour mb) Call(mb, "Awake", null); }
				if (b.enabled && !b.onEnabled && go.activeInHierarchy) { b.onEnabled = true; if (b is MonoBehaviour mb) Call(mb, "OnEnable", null); }
			}
		}

		static void Sleep(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
				if (b.onEnabled) { b.onEnabled = false; if (b is MonoBehaviour mb) { Call(mb, "OnDisable", null); StopRoutines(mb); } }
		}

		internal static void ActiveChanged(List<GameObject> tree, List<GameObject> wasActive)
		{
			if (building) return;
			foreach (GameObject g in tree)
			{
				if (g.activeInHierarchy && !wasActive.Contains(g)) Wake(g);
				else if (!g.activeInHierarchy && wasActive.Contains(g)) Sleep(g);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (building || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b.gameObject);
			else if (b.onEnabled) { b.onEnabled = false; if (b is MonoBehaviour mb) Call(mb, "OnDisable", null); }
		}

		internal static void Build(Action builder)
		{
			HashSet<GameObject> before = new HashSet<GameObject>(objects);
			bool was = building;
			building = true;
			try { builder(); }
			finally { building = was; }
			if (!was) foreach (GameObject g in objects.Where(o => !before.Contains(o)).ToList()) if (g.activeInHierarchy) Wake(g);
		}

		// ---- Invoke and coroutines ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (time < i.due || !invokes.Contains(i)) continue;
				if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method, null);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines.Where(r => r.owner == owner)) r.done = true;
			routines.RemoveAll(r => r.owner == owner);
		}

		static void Step(Routine r)
		{
			r.steppedFrame = frame;
			bool more;
			try { more = r.it.MoveNext(); }
			catch (Exception ex) { Debug.LogError(ex.GetType().Name + " in coroutine of " + r.owner.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace); more = false; }
			if (!more) { r.done = true; routines.Remove(r); return; }
			r.wait = r.it.Current;
			if (r.wait is WaitForSeconds w) r.resumeAt = time + w.seconds;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.done) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				bool due = r.wait is WaitForEndOfFrame ? endOfFrame
					: endOfFrame ? false
					: r.wait is WaitForSeconds ? time >= r.resumeAt
					: r.wait is AsyncOperation op ? op.isDone
					: r.steppedFrame < frame;
				if (due) Step(r);
			}
		}

		// ---- creating and destroying ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return null;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> tree = source.Subtree();
			foreach (GameObject g in tree)
			{
				GameObject copy = new GameObject(g.name) { active = g.active, tagName = g.tagName };
				map[g] = copy;
				map[g.transform] = copy.transform;
				Transform st = g.transform, ct = copy.transform;
				ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
				if (g != source) ct.SetParentLocal((Transform)map[st.parent]);
				foreach (Component c in g.components.Where(c => !(c is Transform)))
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.go = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			}
			foreach (Component c in tree.SelectMany(g => g.components).Where(c => !(c is Transform)))
				CopyFields(c, map[c], map);
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			if (position.HasValue) root.transform.localPosition = position.Value;
			if (rotation.HasValue) root.transform.localRotation = rotation.Value;
			if (!building) foreach (GameObject g in tree) { GameObject copy = (GameObject)map[g]; if (copy.activeInHierarchy) Wake(copy); }
			return (Object)map[original];
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Every instance field not marked NonSerialized is copied, private ones included.
			// Unity's Instantiate copies only serialized fields, so a private field without
			// SerializeField carries its value into the clone here but not in Unity.
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		// As the engine's serializer does for a new component: null strings, arrays, lists and
		// serializable classes in serialized fields become empty ones.
		internal static void FillSerialized(object target)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, string.Empty);
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (IsSerializableClass(ft) && ft != target.GetType()) { object value = Activator.CreateInstance(ft, true); FillSerialized(value); f.SetValue(target, value); }
				}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsValueType || value is string || value is Delegate) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.Subtree();
				tree.Reverse();
				foreach (GameObject g in tree) foreach (Component c in g.components.ToList()) DestroyNow(c);
				foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					if (b.onEnabled) { b.onEnabled = false; if (b is MonoBehaviour mb) Call(mb, "OnDisable", null); }
					if (b.awoken && b is MonoBehaviour m) Call(m, "OnDestroy", null);
					if (b is MonoBehaviour mo) { StopRoutines(mo); invokes.RemoveAll(i => i.owner == mo); }
				}
				c.destroyed = true;
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void RunDestroys()
		{
			foreach (Object o in toDestroy.ToList()) { toDestroy.Remove(o); if (o) DestroyNow(o); }
		}

		// ---- levels ----
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		internal static AsyncOperation RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " is not in the build"); return new AsyncOperation(); }
			pendingLevel = index;
			return pendingOperation = new AsyncOperation();
		}

		internal static void LoadNow(int index)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) if (go) DestroyNow(go);
			toDestroy.RemoveAll(o => !o);
			loadedLevel = index;
			Build(scenes[index].Value);
		}

		// ---- the frame ----
		internal static void Frame()
		{
			frame++;
			// Every frame lasts exactly 1/60 s times timeScale, so 60 frames make one second at
			// scale 1. In Unity, deltaTime follows the real frame time.
			deltaTime = timeScale / 60f;
			time += deltaTime;
			foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
			// more times per frame at its fixed timestep.
			if (timeScale > 0f) Dispatch("FixedUpdate");
			Physics.UpdateTriggers();
			Dispatch("Update");
			Animation.Advance();
			RunInvokes();
			RunRoutines(false);
			Dispatch("LateUpdate");
			foreach (Camera cam in objects.ToList().SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList())
				foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (b.enabled && b.started) Call(b, "OnPostRender", null);
			GUIState.BeginFrame(Input.KeyEvent());
			RunStarts();
			// OnGUI is called once per frame here, unlike Unity, which calls it for the layout and
			// repaint events and again for each input event.
			foreach (MonoBehaviour b in Live()) if (Has(b, "OnGUI") && b.enabled && b.gameObject.activeInHierarchy) { GUIState.BeginCall(); Call(b, "OnGUI", null); }
			GUIState.EndFrame();
			RunRoutines(true);
			RunDestroys();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = -1;
				LoadNow(level);
				op.isDone = true;
			}
			Input.EndFrame();
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>The host's side: what the player program and the person at the keyboard do.</summary>
	public static class Host
	{
		public static readonly List<string> Sounds = new List<string>();
		public static readonly List<string> Errors = new List<string>();

		public static void Reset() { Engine.Reset(); }
		public static void RegisterScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void RegisterAsset(string path, Object asset) { Engine.assets[path] = asset; }
		public static void Build(Action build) { Engine.Build(build); }
		public static void MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.Subtree()) { g.inScene = false; Engine.objects.Remove(g); }
		}
		public static void Page(Action<string, object[]> page) { Engine.externalCall = page; }
		public static void Platform(RuntimePlatform platform) { Engine.platform = platform; }
		public static void OnNextFrame(Action action) { Engine.nextFrame.Add(action); }

		public static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
		public static void Seconds(float seconds) { Frames((int)Math.Round(seconds * 60f)); }

		public static void Hold(KeyCode key) { Input.held.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); }
		public static void Press(KeyCode key) { Input.held.Add(key); Input.pressed.Add(key); }
		public static void MouseMove(Vector2 position) { Input.mouse = position; }
		public static void MouseClick(int button) { Input.buttons.Add(button); Input.buttonsPressed.Add(button); }
		public static void Touches(params Touch[] touches) { Input.touchList = touches; }

		public static void Click(string textOrTexture) { GUIState.click = textOrTexture; }
		public static void Focus(string controlName) { GUIState.focused = controlName; }
		public static void Type(string text) { GUIState.typed += text; }
		public static IReadOnlyList<GUIRecord> Drawn { get { return GUIState.lastFrame; } }
		public static bool Shows(string text) { return Drawn.Any(r => r.text == text); }

		public static void Quit()
		{
			foreach (GameObject go in Engine.objects.ToList()) if (go.activeInHierarchy) Engine.Send(go, "OnApplicationQuit", null);
		}
	}
}
