// Stand-in for the engine's player loop, which the host program (examples/Play) drives frame by
// frame: Start, FixedUpdate with the 2D bodies, Update, Invoke, coroutines, OnGUI, then the
// destroys and the level load deferred to the end of the frame. Script messages go by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer { public MonoBehaviour target; public string method; public float due, rate; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public Func<bool> ready; }

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int? levelToLoad;
		static float fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Builds the scene with the given index; set by the host.</summary>
		public static Action<int> LevelBuilder;
		/// <summary>Runs after each fixed physics step; the host answers contacts there.</summary>
		public static Action AfterFixedStep;
		public static bool QuitRequested;
		/// <summary>Exceptions thrown by scripts: logged and kept, as the engine goes on.</summary>
		public static List<string> Errors = new List<string>();

		public static IEnumerable<GameObject> Objects { get { return roots.ToList().SelectMany(r => r.Subtree()); } }

		/// <summary>Forgets every object and setting, for a new run of the host.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Objects.ToList()) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			roots.Clear(); toDestroy.Clear(); invokes.Clear(); routines.Clear();
			levelToLoad = null; QuitRequested = false; Errors.Clear(); fixedTime = 0;
			Time.Reset(); Input.EndFrame(); Input.SetAxes.Clear(); Input.joystickCount = 0;
			PlayerPrefs.values = null; AudioListener.pause = false; Application.loadedLevel = 0;
			Random.seed = 0;
		}

		public static void Step(float dt)
		{
			Time.Advance(dt);
			GUI.drawn.Clear();
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live)
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start", null, false); }
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "FixedUpdate", null, false);
				foreach (Rigidbody2D body in Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
					body.Step(Time.fixedDeltaTime);
				if (AfterFixedStep != null) AfterFixedStep();
			}
			// LateUpdate is never called in this stub, unlike Unity, which calls it on enabled
			// behaviours after every Update.
			foreach (MonoBehaviour b in live) if (b.started && Runs(b)) Call(b, "Update", null, false);
			foreach (Timer t in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
			{
				if (t.rate >= 0) t.due += t.rate; else invokes.Remove(t);
				if (t.target) Call(t.target, t.method, null, false);
			}
			// A coroutine here stops only when its owner is destroyed; unlike Unity, deactivating
			// the owner's object does not stop it, so it keeps advancing.
			foreach (Routine r in routines.ToList())
				if (!r.owner) routines.Remove(r);
				else if (r.ready()) Advance(r);
			// OnGUI runs once per frame here, whereas Unity calls it several times a frame, once
			// for each GUI event such as layout and repaint.
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Call(b, "OnGUI", null, false);
			EndFrame();
		}

		static void EndFrame()
		{
			foreach (Object o in toDestroy.ToList())
			{
				if (o is GameObject g)
				{
					if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform); else roots.Remove(g);
					foreach (GameObject d in g.Subtree().ToList()) { d.destroyed = true; d.components.ForEach(c => c.destroyed = true); }
				}
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			toDestroy.Clear();
			invokes.RemoveAll(i => !i.target);
			Input.EndFrame();
			if (levelToLoad == null) return;
			int level = levelToLoad.Value;
			levelToLoad = null;
			foreach (GameObject root in roots.Where(r => !r.keep).ToList()) { toDestroy.Add(root); }
			EndFrame();
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			LevelBuilder(level);
			foreach (MonoBehaviour b in Behaviours()) if (b.gameObject.activeInHierarchy) Call(b, "OnLevelWasLoaded", level, true);
		}

		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			return Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Activated(IEnumerable<GameObject> objects, Component only = null)
		{
			foreach (GameObject g in objects.ToList())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => only == null || m == only).ToList())
				{
					if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
					if (mb.enabled) Call(mb, "OnEnable", null, false);
				}
		}

		/// <summary>Calls a script's method by name; one that takes no parameter is called without the value.</summary>
		internal static bool Call(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				m.Invoke(target, ps.Length == 0 ? null : new[] { hasValue ? value : null });
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException.ToString());
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static void Schedule(MonoBehaviour target, string method, float time, float rate)
		{
			invokes.Add(new Timer { target = target, method = method, due = Time.time + time, rate = rate });
		}

		internal static void Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { routines.Remove(r); return; }
			}
			catch (Exception e)
			{
				routines.Remove(r);
				Errors.Add(e.ToString());
				Debug.LogError(e.ToString());
				return;
			}
			object wait = r.body.Current;
			// Only WaitForSeconds and WWW delay a coroutine here. Any other yielded value,
			// including a Coroutine, WaitForFixedUpdate or WaitForEndOfFrame, resumes it on the
			// next frame's pass, whereas Unity waits for the nested coroutine to finish or for
			// that point in the frame.
			if (wait is WaitForSeconds w) { float until = Time.time + w.seconds; r.ready = () => Time.time >= until; }
			else if (wait is WWW www) r.ready = () => www.isDone;
			else r.ready = () => true;
		}

		/// <summary>After a copy, points every reference to a copied object at its copy and gives lists of their own.</summary>
		internal static void Remap(Object o, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				object v = f.GetValue(o);
				if (v == null || v is string) continue;
				if (map.TryGetValue(v, out object copy)) f.SetValue(o, copy);
				else if (v is IList list && v.GetType().IsGenericType)
				{
					var fresh = (IList)Activator.CreateInstance(v.GetType());
					foreach (object item in list) fresh.Add(item != null && map.TryGetValue(item, out object c) ? c : item);
					f.SetValue(o, fresh);
				}
			}
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] found)) return found;
			var all = new List<FieldInfo>();
			for (Type t = type; t != typeof(object); t = t.BaseType)
				all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fields[type] = all.ToArray();
		}
	}
}
