// Plain stand-in for Unity's object model (Object, GameObject, Component, behaviours), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of every engine object: compares equal to null once destroyed.</summary>
	public class Object
	{
		static int nextId;

		int id = ++nextId;
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);

		public override int GetHashCode() => id;

		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		// Instantiate: a GameObject or a component's GameObject is cloned with its hierarchy.
		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			return (T)Engine.CloneTree(go, parent)[original];
		}

		/// <summary>Destroys the object at the end of the frame (or once <paramref name="t"/> seconds have passed).</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj))
				return;
			Engine.ScheduleDestroy(obj, t);
		}

		/// <summary>The root of the object's hierarchy survives scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsNull(go))
				go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>The first live object of type T active in the hierarchy, enabled or not.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			var all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			if (typeof(T) == typeof(GameObject))
			{
				foreach (GameObject g in Engine.objects)
					if (Engine.IsLive(g) && g.activeInHierarchy)
						found.Add((T)(Object)g);
			}
			else
			{
				foreach (Component c in Engine.components)
					if (c is T t && !c.destroyed && Engine.IsLive(c.gameObject) && c.gameObject.activeInHierarchy)
						found.Add(t);
			}
			return found.ToArray();
		}
	}

	/// <summary>An entity of the scene: holds a Transform and components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformField;
		internal bool activeField = true;
		internal bool assetMark;
		internal bool keepOnLoad;

		public int layer;

		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
		{
			foreach (Type type in components)
				if (type != typeof(RectTransform) && type != typeof(Transform))
					AddComponent(type);
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			Engine.objects.Add(this);
			Attach(rect ? new RectTransform() : new Transform());
		}

		public Transform transform => transformField;

		public bool activeSelf => activeField;

		public bool activeInHierarchy => activeField && (transformField.parentField == null || transformField.parentField.gameObject.activeInHierarchy);

		/// <summary>True for prefabs made with Engine.MakeAsset and their descendants.</summary>
		internal bool IsAsset => assetMark || (transformField.parentField != null && transformField.parentField.gameObject.IsAsset);

		public void SetActive(bool value)
		{
			if (activeField == value)
				return;
			activeField = value;
			Engine.HierarchyChanged(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform t)
				transformField = t;
			components.Add(c);
			Engine.Register(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a concrete component type");

			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(transformField is RectTransform))
					ReplaceTransform(new RectTransform());
				return type.IsInstanceOfType(transformField) ? transformField : null;
			}

			// UI components live on a RectTransform, as in Unity.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 == typeof(RectTransform) && !(transformField is RectTransform))
					ReplaceTransform(new RectTransform());

			var c = (Component)Engine.Create(type);
			Attach(c);
			Engine.FlushAwake();
			return c;
		}

		// Swaps the Transform for a RectTransform, keeping parent, children and local values.
		void ReplaceTransform(Transform fresh)
		{
			Transform old = transformField;
			fresh.go = this;
			fresh.localPosition = old.localPosition;
			fresh.localScale = old.localScale;
			fresh.parentField = old.parentField;
			if (old.parentField != null)
				old.parentField.children[old.parentField.children.IndexOf(old)] = fresh;
			foreach (Transform child in old.children)
			{
				child.parentField = fresh;
				fresh.children.Add(child);
			}
			components[components.IndexOf(old)] = fresh;
			transformField = fresh;
			old.destroyed = true;
			Engine.components.Add(fresh);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		/// <summary>Self first, then children depth first; only objects active in the hierarchy unless includeInactive.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var found = GetComponentsInChildren<T>(includeInactive, true);
			return found.Count > 0 ? found[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive, false).ToArray();

		List<T> GetComponentsInChildren<T>(bool includeInactive, bool firstOnly)
		{
			var found = new List<T>();
			void Walk(GameObject g)
			{
				if (!includeInactive && !g.activeInHierarchy)
					return;
				foreach (Component c in g.components)
					if (c is T t)
					{
						found.Add(t);
						if (firstOnly)
							return;
					}
				foreach (Transform child in g.transformField.children)
				{
					if (firstOnly && found.Count > 0)
						return;
					Walk(child.gameObject);
				}
			}
			Walk(this);
			return found;
		}

		/// <summary>Self first, then each parent up to the root.</summary>
		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			for (Transform t = transformField; t != null; t = t.parentField)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy)
					continue;
				foreach (Component c in t.gameObject.components)
					if (c is T found)
						return found;
			}
			return default;
		}
	}

	/// <summary>Something attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject => go;

		public Transform transform => go?.transformField;

		public override string name { get => go?.name; set { if (go != null) go.name = value; } }

		public T GetComponent<T>() => go.GetComponent<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
	}

	/// <summary>A component that can be enabled or disabled.</summary>
	public class Behaviour : Component
	{
		bool enabledField = true;

		public bool enabled { get => enabledField; set => enabledField = value; }

		public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
	}

	/// <summary>Base of game scripts: Awake/Start/Update are found by name and called by the engine.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once up to its first yield, then each frame as the yielded value asks.</summary>
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException(nameof(routine));
			if (destroyed || go == null || !go.activeInHierarchy || go.IsAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				routine.Stop();
		}
	}

	/// <summary>A data object that lives outside scenes.</summary>
	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
}
