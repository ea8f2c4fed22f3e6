// Stand-in for the Unity player's loop (the engine is absent here): the live objects, MonoBehaviour messages in Unity's order,
// coroutines, Invoke, Destroy at the end of the frame and scene swaps. The headless player (stubs/Player) drives it a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int loading;
		internal static bool creatingAsset;
		static string pendingLevel;

		/// <summary>Seconds of game time one frame advances (30 frames a second).</summary>
		public const float FrameStep = 1f / 30f;
		/// <summary>Set by Application.Quit; the player stops running frames.</summary>
		public static bool quitRequested { get; internal set; }
		/// <summary>Exceptions that scripts threw (Unity logs them and goes on); tests read it.</summary>
		public static int exceptionCount { get; private set; }

		class Invocation { public MonoBehaviour owner; public string methodName; public float due; public float repeat; }

		// ---- the object tree --------------------------------------------------------------------------------

		internal static void Register(GameObject go) { if (!creatingAsset) roots.Add(go); }
		internal static void Root(GameObject go) { if (!roots.Contains(go) && !IsAsset(go)) roots.Add(go); }
		internal static void Unroot(GameObject go) { roots.Remove(go); }
		static readonly HashSet<GameObject> assets = new HashSet<GameObject>();
		internal static void MarkAsset(GameObject go) { assets.Add(go); }
		static bool IsAsset(GameObject go) { return assets.Contains(go); }

		public static IEnumerable<GameObject> Roots() { return roots.ToArray(); }
		public static IEnumerable<GameObject> AllGameObjects()
		{
			var all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Walk(root.transform, all);
			return all;
		}
		static void Walk(Transform t, List<GameObject> all) { all.Add(t.gameObject); foreach (Transform c in t.children) Walk(c, all); }

		// ---- lifecycle --------------------------------------------------------------------------------------

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && !creatingAsset) behaviours.Add(mb);
			if (loading == 0 && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.enableCalled && !c.destroyed && c.gameObject.activeInHierarchy) { c.enableCalled = true; Call(c, "OnEnable"); }
		}

		/// <summary>Wakes every active object below root (after a load or Instantiate).</summary>
		internal static void Activate(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			foreach (Component c in root.components.ToArray()) Wake(c);
			foreach (Transform child in root.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (loading > 0 || IsAsset(go.transform.root.gameObject)) return;
			if (nowActive) { Activate(go); return; }
			Deactivate(go);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.enableCalled) { c.enableCalled = false; Call(c, "OnDisable"); }
				if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
			}
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading > 0 || b.attachedTo == null || !b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
			else if (!b.enabled && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
		}

		// ---- destroy ----------------------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				go.transform.destroyed = true;
				go.destroyed = true;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c.enableCalled) { c.enableCalled = false; Call(c, "OnDisable"); }
				if (c.awoken) Call(c, "OnDestroy");
				if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb); behaviours.Remove(mb); }
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
			{
				if (obj is ScriptableObject) Call(obj, "OnDestroy");
				obj.destroyed = true;
			}
		}

		// ---- messages ---------------------------------------------------------------------------------------

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name (a message); false when it has none.</summary>
		internal static bool Call(Object target, string name, object value = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			object result = Invoke(target, m, value);
			if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, name);
			return true;
		}

		internal static object CallMethod(Object target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) { Debug.LogError("Method " + name + " not found on " + target.GetType().Name); return null; }
			return Invoke(target, m, value);
		}

		static object Invoke(Object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			exceptionCount++;
			Debug.LogException(e);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) received |= Call(c, name, value);
			return received;
		}

		static void Broadcast(string name, object value = null, bool startedOnly = false)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken && mb.isActiveAndEnabled && (mb.started || !startedOnly)) Call(mb, name, value);
		}

		// ---- coroutines and Invoke --------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		static void Step(Coroutine co)
		{
			co.waitingOn = null; co.atEndOfFrame = false; co.resumeTime = 0f; co.resumeFrame = 0;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); Finish(co); return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
				else if (y is WaitForEndOfFrame) co.atEndOfFrame = true;
				else if (y is YieldInstruction instruction) co.waitingOn = instruction;
				co.resumeFrame = Time.frameCount + 1;
				return;
			}
		}

		static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

		static bool Ready(Coroutine co)
		{
			if (co.done || co.atEndOfFrame || Time.frameCount < co.resumeFrame) return false;
			if (co.resumeTime > 0f && Time.time < co.resumeTime) return false;
			return co.waitingOn == null || !co.waitingOn.keepWaiting;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			invocations.Add(new Invocation { owner = owner, methodName = name, due = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner) { invocations.RemoveAll(i => i.owner == owner); }

		// ---- scenes -----------------------------------------------------------------------------------------

		internal static void RequestLevel(string name) { pendingLevel = name; }

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes, Resources/Scenes/NAME.json comes in.</summary>
		public static void LoadLevelNow(string name)
		{
			pendingLevel = null;
			Debug.Log("Loading level " + name);
			foreach (GameObject root in roots.ToArray()) if (!root.dontDestroyOnLoad) DestroyNow(root);
			Application.loadedLevelName = name;
			SceneLoader.LoadScene(name);
			// Scripts always receive 0 here because loadedLevel is fixed, unlike Unity, which
			// passes the loaded scene's build index.
			Broadcast("OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- the frame --------------------------------------------------------------------------------------

		/// <summary>Runs one frame: FixedUpdate, Start, Update, coroutines, Invoke, LateUpdate, end of frame, destroys, a pending scene.</summary>
		public static void Frame()
		{
			// Every frame advances exactly 1/30 s whatever the wall-clock time, unlike Unity's
			// varying frame time; with fixedDeltaTime 0.02 the loop below runs FixedUpdate once or
			// twice a frame, e.g. at time 0.0333 once (fixedTime to 0.02), at 0.0667 twice (to
			// 0.04, then 0.06).
			Time.BeginFrame(FrameStep);
			StartPending();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.BeginFixed();
				Broadcast("FixedUpdate", null, true);
				Time.EndFixed();
			}
			StartPending();
			Broadcast("Update", null, true);
			foreach (Invocation inv in invocations.ToArray())
			{
				if (inv.due > Time.time || !invocations.Contains(inv)) continue;
				if (inv.owner.destroyed) { invocations.Remove(inv); continue; }
				if (inv.repeat < 0f) invocations.Remove(inv); else inv.due += Math.Max(inv.repeat, 0.0001f);
				CallMethod(inv.owner, inv.methodName, null);
			}
			foreach (Coroutine co in coroutines.ToArray()) if (Ready(co)) Step(co);
			Broadcast("LateUpdate", null, true);
			foreach (Coroutine co in coroutines.ToArray()) if (co.atEndOfFrame && !co.done) Step(co);
			Input.EndFrame();
			foreach (var pending in pendingDestroys.ToArray())
				if (pending.Value <= Time.time) { pendingDestroys.Remove(pending); DestroyNow(pending.Key); }
			if (pendingLevel != null) LoadLevelNow(pendingLevel);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
		}

		internal static void Quit()
		{
			if (quitRequested) return;
			Broadcast("OnApplicationQuit");
			quitRequested = true;
		}

		/// <summary>Forgets every object and timer: a fresh player (tests start each game anew).</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); invocations.Clear(); pendingDestroys.Clear(); assets.Clear();
			pendingLevel = null; quitRequested = false; exceptionCount = 0; loading = 0; creatingAsset = false;
			Time.Reset(); Input.Reset(); Resources.Reset();
		}
	}
}
