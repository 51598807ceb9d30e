// Plain stand-in for Unity's Transform and RectTransform, written for this project.
// Positions only: world position = parent's world position + local position (no rotation or scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => parentField == null ? localPosition : parentField.position + localPosition;
			set => localPosition = parentField == null ? value : value - parentField.position;
		}

		/// <summary>The product of the local scales up to the root.</summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = parentField; p != null; p = p.parentField)
					s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}

		public Transform parent { get => parentField; set => SetParent(value, true); }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentField != null)
					t = t.parentField;
				return t;
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
				throw new System.ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
			return children[index];
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent != null && parent.destroyed)
				parent = null;
			if (parent == this || (parent != null && parent.IsChildOf(this)))
			{
				Debug.LogError("SetParent: '" + name + "' cannot be its own ancestor");
				return;
			}
			Vector3 world = position;
			AttachTo(parent);
			if (worldPositionStays)
				position = world;
			Engine.HierarchyChanged(gameObject);
		}

		// Re-parents without notifying the engine (used while cloning).
		internal void AttachTo(Transform parent)
		{
			parentField?.children.Remove(this);
			parentField = parent;
			parent?.children.Add(this);
		}

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parentField)
				if (ReferenceEquals(t, other))
					return true;
			return false;
		}

		/// <summary>Enumerates a snapshot of the children, in order.</summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		/// <summary>The local position's x and y.</summary>
		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}
}
