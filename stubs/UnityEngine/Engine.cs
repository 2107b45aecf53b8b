// Stand-in for the Unity engine's player loop, for the host (example/ and the tests) alone: the game's code never
// calls it. It keeps the live objects, calls the lifecycle messages, runs coroutines and Invoke, destroys at the end
// of a frame and builds scenes by name with the builders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int deferDepth;
		internal static bool quitRequested;

		/// Exceptions thrown by game code inside engine calls; each is also logged to stderr.
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// Every URL that the game asked to open.
		public static readonly List<string> OpenedUrls = new List<string>();
		/// True once the application has quit.
		public static bool HasQuit { get; private set; }
		/// True while a scene load waits for the end of a frame or for its activation.
		public static bool LoadPending { get { return loads.Count > 0; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// Destroys everything without callbacks and starts over on a data folder.
		public static void Reset(string dataDir, int seed = 0)
		{
			foreach (var go in objects.ToArray()) Teardown(go, false);
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear();
			Exceptions.Clear(); OpenedUrls.Clear();
			deferDepth = 0; quitRequested = false; HasQuit = false;
			System.IO.Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = dataDir;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Unload();
			Random.seed = seed;
		}

		/// Marks a built object as a prefab asset: it never lives in the scene; Instantiate makes live copies.
		public static GameObject Prefab(GameObject go)
		{
			go.transform.parent = null;
			go.isAsset = true;
			go.dontDestroy = false;
			return go;
		}

		public static void Touch(TouchPhase phase, float x, float y) { Input.SetTouch(phase, new Vector2(x, y)); }

		public static void Key(KeyCode key) { Input.PressKey(key); }

		public static void Frames(int n) { for (int i = 0; i < n && !HasQuit; i++) Frame(); }

		public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

		public static void Pause(bool paused)
		{
			foreach (var b in Behaviours()) { if (b.awoken) CallMessage(b, "OnApplicationPause", paused); }
			foreach (var b in Behaviours()) { if (b.awoken) CallMessage(b, "OnApplicationFocus", !paused); }
		}

		public static void Quit()
		{
			if (HasQuit) return;
			// Quitting here calls OnApplicationQuit and saves the prefs, but destroys nothing.
			// Unity goes on to destroy the scene on quit, so there OnDisable and OnDestroy run,
			// while this stub never raises them at quit.
			foreach (var b in Behaviours()) { if (b.awoken) CallMessage(b, "OnApplicationQuit", null); }
			PlayerPrefs.Save();
			HasQuit = true;
		}

		/// Runs one frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, then destroys and scene loads.
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (var b in Behaviours())
				if (!b.started && b.enabledRaised && !b.destroyed)
				{
					b.started = true;
					if (CallMessage(b, "Start", null) is IEnumerator routine) StartCoroutine(b, routine);
				}
			// FixedUpdate runs exactly once per frame here, just before that frame's Update. Unity
			// runs it on its own fixed timestep, so a frame may see it zero, one or several times.
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (var b in Behaviours())
					if (b.started && b.enabledRaised && !b.destroyed) CallMessage(b, message, null);
			StepCoroutines();
			foreach (var call in invokes.ToArray())
				if (Time.time >= call.due && invokes.Remove(call) && !call.owner.destroyed)
					CallByName(call.owner, call.method, null, false);
			foreach (var b in Behaviours())
				if (b.started && b.enabledRaised && !b.destroyed) CallMessage(b, "LateUpdate", null);
			foreach (var obj in destroyQueue.ToArray()) DestroyNow(obj);
			destroyQueue.Clear();
			foreach (var load in loads.ToArray())
				if (load.allowSceneActivation) { loads.Remove(load); LoadNow(load); }
			if (quitRequested) Quit();
		}

		// ---- objects ----

		internal static void Register(GameObject go) { objects.Add(go); }

		/// The live MonoBehaviours of the scene, in creation order.
		internal static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => !o.destroyed && !o.transform.root.gameObject.isAsset)
				.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static IEnumerable<Component> LiveComponents(Type type, bool includeInactive)
		{
			return objects.Where(o => !o.destroyed && (includeInactive || o.activeInHierarchy))
				.SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		internal static Object[] TypedArray(Type type, IEnumerable<Component> found)
		{
			var list = found.ToList();
			var array = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
			return (Object[])array;
		}

		/// Brings the lifecycle of a subtree in line with its active and enabled flags: Awake, OnEnable, OnDisable.
		internal static void Sync(GameObject go)
		{
			if (deferDepth > 0 || go.destroyed) return;
			foreach (var c in go.components.ToArray()) SyncComponent(c);
			foreach (Transform child in go.transform) Sync(child.gameObject);
		}

		static void SyncComponent(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed) return;
			if (!b.awoken && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				FillSerialized(b, 0);
				CallMessage(b, "Awake", null);
			}
			bool live = b.awoken && !b.destroyed && b.gameObject.activeInHierarchy && b.enabled;
			if (live && !b.enabledRaised)
			{
				b.enabledRaised = true;
				CallMessage(b, "OnEnable", null);
			}
			else if (!live && b.enabledRaised)
			{
				b.enabledRaised = false;
				CallMessage(b, "OnDisable", null);
			}
		}

		static void BeginDefer() { deferDepth++; }

		static void EndDefer()
		{
			if (--deferDepth > 0) return;
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) Sync(go);
		}

		// ---- Instantiate: copies the tree, then points references inside the copy at the copy ----

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Only a GameObject or a Component can be copied here, and anything else throws.
			// Unity's Instantiate also clones other engine objects, such as a ScriptableObject.
			if (source == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
			var map = new Dictionary<Object, Object>();
			BeginDefer();
			try
			{
				GameObject copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = source.transform.position;
				copy.transform.localRotation = source.transform.rotation;
				foreach (var pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				return map[original];
			}
			finally { EndDefer(); }
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			map[source] = copy;
			copy.active = source.active;
			var t = copy.transform;
			if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			map[source.transform] = t;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, t, map);
			return copy;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Transform) };

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != null && !engineBases.Contains(type); type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField)) || type == typeof(Behaviour))
						&& !field.IsInitOnly && !field.IsNotSerialized;
					if (serialized) field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
				}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			if (depth > 8) return null;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (IsSerializableClass(type))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return null;
		}

		/// A class of the game's that a scene serializes by value: [Serializable], not an engine object, not a System type.
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System");
		}

		/// As a scene's serializer does: a serialized string, array, list or [Serializable] object is never null.
		static void FillSerialized(object target, int depth)
		{
			for (Type type = target.GetType(); type != null && !engineBases.Contains(type); type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type t = field.FieldType;
					if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.IsInitOnly || field.IsNotSerialized
						|| field.GetValue(target) != null || t.IsArray && t.GetArrayRank() > 1) continue;
					if (t == typeof(string)) field.SetValue(target, "");
					else if (t.IsArray) field.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(t));
					else if (IsSerializableClass(t) && depth < 7)
					{
						object value = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
							? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
						FillSerialized(value, depth + 1);
						field.SetValue(target, value);
					}
				}
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj)
		{
			if (Object.IsNull(obj) || destroyQueue.Contains(obj)) return;
			destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			// Destroying a Transform tears down its whole GameObject here. Unity refuses to
			// destroy a Transform component and logs an error instead.
			if (obj is GameObject go) Teardown(go, true);
			else if (obj is Transform t) Teardown(t.gameObject, true);
			else if (obj is Component c) TeardownComponent(c, true);
			else obj.destroyed = true;
		}

		static void Teardown(GameObject go, bool callbacks)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform) Teardown(child.gameObject, callbacks);
			foreach (var c in go.components.ToArray()) TeardownComponent(c, callbacks);
			go.destroyed = true;
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void TeardownComponent(Component c, bool callbacks)
		{
			if (c.destroyed) return;
			if (callbacks && c.enabledRaised) { c.enabledRaised = false; CallMessage(c, "OnDisable", null); }
			if (callbacks && c.awoken) CallMessage(c, "OnDestroy", null);
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
			coroutines.RemoveAll(r => r.owner == (object)c);
			invokes.RemoveAll(i => i.owner == (object)c);
		}

		// ---- scenes ----

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var load = new AsyncOperation { sceneName = name, additive = additive };
			loads.Add(load);
			return load;
		}

		static void LoadNow(AsyncOperation load)
		{
			if (!load.additive)
			{
				foreach (var go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) Teardown(go, true);
				Application.loadedLevelName = load.sceneName;
			}
			BeginDefer();
			try { scenes[load.sceneName](); }
			catch (Exception e) { Report(e); }
			finally { EndDefer(); }
			load.isDone = true;
		}

		// ---- calls by name, coroutines, Invoke ----

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			if (methods.TryGetValue(key, out var found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod);
			return methods[key] = found;
		}

		/// Calls an engine message (no argument, or the one argument given) if the component declares it.
		static object CallMessage(Component c, string name, object argument)
		{
			MethodInfo method = argument == null ? FindMethod(c.GetType(), name, 0) : FindMethod(c.GetType(), name, 1) ?? FindMethod(c.GetType(), name, 0);
			if (method == null) return null;
			return Invoke(method, c, method.GetParameters().Length == 0 ? null : new[] { argument });
		}

		/// Calls a method by name with 0 or 1 argument, as SendMessage, Invoke and iTween's oncomplete do.
		public static bool CallByName(MonoBehaviour target, string name, object value, bool allowOne)
		{
			MethodInfo one = allowOne ? FindMethod(target.GetType(), name, 1) : null;
			MethodInfo none = FindMethod(target.GetType(), name, 0);
			if (one != null && (value != null || none == null))
			{
				Type p = one.GetParameters()[0].ParameterType;
				object arg = value == null ? (p.IsValueType ? Activator.CreateInstance(p) : null) : value;
				if (arg != null && !p.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, p); }
					catch (Exception) { arg = null; }
				}
				Invoke(one, target, new[] { arg });
				return true;
			}
			if (none == null) return false;
			Invoke(none, target, null);
			return true;
		}

		static object Invoke(MethodInfo method, object target, object[] args)
		{
			try { return method.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
			return null;
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.time + time)); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void StepCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (Time.frameCount < c.readyFrame || (c.wait != null && !c.wait())) continue;
				Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			c.wait = null;
			c.readyFrame = Time.frameCount + 1;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); moved = false; c.stack.Clear(); }
				if (!moved) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
				switch (top.Current)
				{
					case CustomYieldInstruction custom: c.wait = () => !custom.keepWaiting; return;
					case IEnumerator nested: c.stack.Push(nested); continue;
					case WaitForSeconds w: float until = Time.time + w.seconds; c.wait = () => Time.time >= until; return;
					case Coroutine other: c.wait = () => other.done; return;
					case AsyncOperation op: c.wait = () => op.isDone; return;
					default: return;
				}
			}
			c.done = true;
			coroutines.Remove(c);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Func<bool> wait;
		internal bool done;
		internal int readyFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal bool additive;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}
}
