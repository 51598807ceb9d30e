// Plain stand-in for Unity's UnityEngine.Events and UnityEngine.UI, written for this project.
// UI components hold state only; nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		readonly List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();

		/// <summary>Stand-in for a listener set in the editor on a script of the same object: Instantiate keeps it, pointed at the clone.</summary>
		public void AddPersistentListener(UnityAction call) => persistent.Add(((Object)call.Target, call.Method));

		internal void CopyPersistent(UnityEvent from, Func<object, object> repoint)
		{
			foreach (var (target, method) in from.persistent)
				persistent.Add(((Object)repoint(target), method));
		}

		public void AddListener(UnityAction call) => calls.Add(call);

		/// <summary>Calls every listener, in the order they were added.</summary>
		public void Invoke()
		{
			foreach (var (target, method) in persistent.ToArray())
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : Behaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;

		public Events.UnityEvent onClick { get; set; } = new Events.UnityEvent();

		/// <summary>Stand-in: a user's click; invokes onClick when the button is active, enabled and interactable.</summary>
		public bool Click()
		{
			if (!isActiveAndEnabled || !interactable)
				return false;
			onClick.Invoke();
			return true;
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : Behaviour
	{
		public RectTransform content { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class VerticalLayoutGroup : Behaviour { }
}
