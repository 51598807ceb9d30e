// Plain stand-in for Unity's player loop, written for this project: the host steps frames with Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Stand-in only (not Unity API): the host builds scenes with <see cref="Build"/>, marks prefabs with
	/// <see cref="MakeAsset"/> and steps the game with <see cref="Frame"/>.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
		static readonly List<ExceptionDispatchInfo> errors = new List<ExceptionDispatchInfo>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int buildDepth;

		internal static double time;
		internal static bool inFrame, inEndOfFrame;

		/// <summary>
		/// Runs <paramref name="build"/> with Awake deferred; then calls Awake on every live component made
		/// inside, in creation order (those on inactive objects wait until their object becomes active).
		/// </summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try
			{
				build();
			}
			finally
			{
				buildDepth--;
			}
			FlushAwake();
		}

		/// <summary>Marks go and its descendants as an asset (a prefab): outside every scene, never run.</summary>
		public static void MakeAsset(GameObject go)
		{
			go.assetMark = true;
			pendingAwake.RemoveAll(b => b.go.IsAsset);
		}

		/// <summary>One frame: Start, Update, coroutines, tweens, then the end of the frame.</summary>
		public static void Frame()
		{
			if (inFrame)
				throw new InvalidOperationException("Engine.Frame() called from inside a frame");
			inFrame = true;
			try
			{
				FlushAwake();
				Time.frameCount++;
				time += Time.deltaTime;
				Input.BeginFrame();

				foreach (Component c in components.ToArray())
					if (c is Behaviour b && !b.started && CanRun(b))
					{
						b.started = true;
						Guard(() => SendMessage(b, "Start"));
					}

				foreach (Component c in components.ToArray())
					if (c is Behaviour b && b.started && CanRun(b))
						Guard(() => SendMessage(b, "Update"));

				StepCoroutines(false);

				LeanTween.Advance(Time.deltaTime);

				inEndOfFrame = true;
				StepCoroutines(true);
				ProcessDestroys();
				Guard(SceneManager.EndOfFrame);
			}
			finally
			{
				inFrame = false;
				inEndOfFrame = false;
			}

			if (errors.Count > 0)
			{
				var first = errors[0];
				for (int i = 1; i < errors.Count; i++)
					Debug.LogException(errors[i].SourceException);
				errors.Clear();
				first.Throw();
			}
		}

		static bool CanRun(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy && !b.go.IsAsset;

		internal static bool IsLive(GameObject g) => !g.destroyed && !g.IsAsset;

		// Inside a frame, a script's exception is kept (and thrown when the frame ends) so the frame goes on.
		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e) when (inFrame)
			{
				errors.Add(ExceptionDispatchInfo.Capture(e));
			}
		}

		internal static object Create(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		internal static void Register(Component c)
		{
			components.Add(c);
			if (c is Behaviour b)
				pendingAwake.Add(b);
			else
				c.awoken = true;
		}

		// Awake for pending behaviours whose object is now active (never for assets, never inside Build).
		internal static void FlushAwake()
		{
			if (buildDepth > 0 || pendingAwake.Count == 0)
				return;
			foreach (Behaviour b in pendingAwake.ToArray())
			{
				if (b.awoken || b.destroyed || b.go.IsAsset)
				{
					pendingAwake.Remove(b);
					continue;
				}
				if (!b.go.activeInHierarchy)
					continue;
				pendingAwake.Remove(b);
				b.awoken = true;
				Guard(() => SendMessage(b, "Awake"));
			}
		}

		// Called when an object's activity may have changed (SetActive, SetParent).
		internal static void HierarchyChanged(GameObject g)
		{
			if (g.activeInHierarchy)
				FlushAwake();
			else
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.done && !co.OwnerAlive)
						co.Stop();
		}

		static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (found != null && !found.IsGenericMethodDefinition)
					break;
				found = null;
			}
			return messages[(type, name)] = found;
		}

		// Calls the most derived parameterless method of that name, whatever its access; an IEnumerator one runs as a coroutine.
		internal static void SendMessage(Component c, string name)
		{
			MethodInfo m = FindMessage(c.GetType(), name);
			if (m == null)
				return;
			object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
			if (result is IEnumerator routine && c is MonoBehaviour mb)
				mb.StartCoroutine(routine);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (!co.OwnerAlive)
				{
					co.Stop();
					continue;
				}
				if (endOfFrame != co.waitsEndOfFrame)
					continue;
				bool ready;
				try
				{
					ready = co.Ready();
				}
				catch (Exception e) when (inFrame)
				{
					co.Stop();
					errors.Add(ExceptionDispatchInfo.Capture(e));
					continue;
				}
				if (ready)
					co.Step();
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void ReportCoroutineError(Exception e)
		{
			if (!inFrame)
				ExceptionDispatchInfo.Capture(e).Throw();
			errors.Add(ExceptionDispatchInfo.Capture(e));
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroy.Add((obj, delay > 0 ? time + delay : double.NegativeInfinity));
		}

		static void ProcessDestroys()
		{
			while (true)
			{
				var due = new List<Object>();
				for (int i = pendingDestroy.Count - 1; i >= 0; i--)
					if (pendingDestroy[i].due <= time + 1e-6)
					{
						due.Insert(0, pendingDestroy[i].obj);
						pendingDestroy.RemoveAt(i);
					}
				if (due.Count == 0)
					break;
				foreach (Object o in due)
					DestroyNow(o);
			}
			Compact();
		}

		internal static void Compact()
		{
			components.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(co => co.done);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			switch (obj)
			{
				case GameObject g:
					if (g.IsAsset)
					{
						Debug.LogError("Destroying assets is not permitted: " + g.name);
						return;
					}
					g.transform.AttachTo(null);
					DestroyTree(g);
					break;
				case Transform t:
					Debug.LogError("Can't destroy the Transform component of '" + t.name + "'; destroy the GameObject instead");
					break;
				case Component c:
					DestroyComponent(c);
					c.go.components.Remove(c);
					break;
				default:
					obj.destroyed = true;
					break;
			}
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in g.components.ToArray())
				DestroyComponent(c);
			g.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			if (c is Behaviour b && b.awoken)
				Guard(() => SendMessage(b, "OnDestroy"));
			c.destroyed = true;
			if (c is MonoBehaviour mb)
				foreach (Coroutine co in coroutines)
					if (ReferenceEquals(co.owner, mb))
						co.Stop();
		}

		/// <summary>Scene change: every live root object that is not kept on load is destroyed at once.</summary>
		internal static void DestroySceneObjects()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parentField == null && !g.IsAsset && !g.keepOnLoad)
					DestroyNow(g);
			Compact();
		}

		// ---- instantiation ----

		/// <summary>Clones a hierarchy; returns the map from every original object and component to its copy.</summary>
		internal static Dictionary<Object, Object> CloneTree(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();

			GameObject Copy(GameObject src)
			{
				var g = new GameObject(src.name, src.transform is RectTransform);
				map[src] = g;
				map[src.transform] = g.transform;
				g.activeField = src.activeField;
				g.layer = src.layer;
				g.transform.localPosition = src.transform.localPosition;
				g.transform.localScale = src.transform.localScale;
				if (src.transform is RectTransform sr && g.transform is RectTransform gr)
					gr.sizeDelta = sr.sizeDelta;
				foreach (Component c in src.components)
					if (!(c is Transform))
					{
						var d = (Component)Create(c.GetType());
						g.Attach(d);
						map[c] = d;
						pairs.Add((c, d));
					}
				foreach (Transform child in src.transform.children)
					Copy(child.gameObject).transform.AttachTo(g.transform);
				return g;
			}

			GameObject root = Copy(original);
			root.name = original.name + "(Clone)";
			foreach (var (from, to) in pairs)
				CopyFields(from, to, map);

			if (parent != null)
				root.transform.AttachTo(parent);
			else
				root.transform.localPosition = original.transform.position;

			FlushAwake();
			return map;
		}

		// Copies fields as Unity's serialisation leaves them in a clone: values, strings and object references
		// (pointed at the clone's counterparts), arrays and lists in new containers; UnityEvents, delegates,
		// readonly and [NonSerialized] fields, and other reference types keep the clone's own initial value
		// (an other reference type is shared only when the clone's own initial value is null); a UnityEvent's
		// persistent listeners are kept, pointed at the clone.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			object Repoint(object v) => v is Object o && map.TryGetValue(o, out Object r) ? r : v;

			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)
						|| typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType))
					{
						if (f.GetValue(from) is Events.UnityEvent listeners && f.GetValue(to) is Events.UnityEvent copied)
							copied.CopyPersistent(listeners, Repoint);
						continue;
					}
					object v = f.GetValue(from);
					object copy;
					if (v == null || v is string || v is Object || f.FieldType.IsValueType)
						copy = Repoint(v);
					else if (v is Array array)
					{
						var a = (Array)array.Clone();
						if (!a.GetType().GetElementType().IsValueType)
							for (int i = 0; i < a.Length; i++)
								a.SetValue(Repoint(a.GetValue(i)), i);
						copy = a;
					}
					else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var list = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v)
							list.Add(Repoint(e));
						copy = list;
					}
					else
						copy = f.GetValue(to) ?? v;
					f.SetValue(to, copy);
				}
		}
	}

	/// <summary>Frame time: Time.deltaTime is set by the host (default 0.05 s).</summary>
	public static class Time
	{
		public static float deltaTime { get; set; } = 0.05f;
		public static int frameCount { get; internal set; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class WaitUntil : IEnumerator
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public bool keepWaiting => !predicate();
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	/// <summary>A running routine: a stack of enumerators (a yielded IEnumerator runs on top of its parent).</summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		// What the routine waits for.
		int resumeFrame;
		double resumeTime = double.NegativeInfinity;
		WaitUntil until;
		Coroutine other;
		internal bool waitsEndOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool OwnerAlive => owner && owner.gameObject.activeInHierarchy && !owner.gameObject.IsAsset;

		internal bool Ready()
		{
			if (waitsEndOfFrame || other != null)
				return Time.frameCount >= resumeFrame && (other == null || other.done);
			return Time.frameCount >= resumeFrame && Engine.time >= resumeTime - 1e-6 && (until == null || !until.keepWaiting);
		}

		internal void Stop()
		{
			done = true;
			stack.Clear();
		}

		// Runs the routine until its next wait, or to its end.
		internal void Step()
		{
			if (done)
				return;
			try
			{
				while (stack.Count > 0)
				{
					IEnumerator top = stack.Peek();
					bool moved = top.MoveNext();
					if (done)
						return;
					if (!moved)
					{
						stack.Pop();
						continue;
					}
					object yielded = top.Current;
					if (yielded is IEnumerator nested && !(yielded is WaitUntil))
					{
						stack.Push(nested);
						continue;
					}
					Wait(yielded);
					return;
				}
			}
			catch (Exception e)
			{
				Stop();
				Engine.ReportCoroutineError(e);
				return;
			}
			Stop();
			foreach (Coroutine w in waiters.ToArray())
				if (!w.done && w.other == this && w.OwnerAlive)
					w.Step();
		}

		void Wait(object yielded)
		{
			until = null;
			other = null;
			waitsEndOfFrame = false;
			resumeTime = double.NegativeInfinity;
			resumeFrame = Time.frameCount + 1;
			switch (yielded)
			{
				case WaitForEndOfFrame _:
					waitsEndOfFrame = true;
					resumeFrame = Engine.inFrame && !Engine.inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
					break;
				case WaitForSeconds w:
					resumeTime = Engine.time + w.seconds;
					break;
				case WaitUntil c:
					until = c;
					break;
				case Coroutine c when !c.done:
					other = c;
					c.waiters.Add(this);
					break;
			}
		}
	}
}
