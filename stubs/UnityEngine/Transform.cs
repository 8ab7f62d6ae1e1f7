// Plain stand-in for the Unity engine: Transform (local pose, parent keeping the world pose, world conversions, children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Transform stores a local pose and derives world values by walking up its parents. Changing
	/// the parent keeps the world pose and updates the parents' lists of children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the scales axis by axis and ignores any rotation between levels, so a rotated
		/// child under a non-uniformly scaled parent can get a different value from Unity's
		/// lossyScale.
		/// </summary>
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if ((object)value == m_Parent) return;
				for (Transform t = value; t != null; t = t.m_Parent)
					if ((object)t == this) { Debug.LogError("Cannot make a transform a child of itself."); return; }
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool wasActive = m_GameObject.activeInHierarchy;
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				value?.m_Children.Add(this);
				m_LocalPosition = value == null ? p : value.InverseTransformPoint(p);
				m_LocalRotation = value == null ? r : Quaternion.Inverse(value.rotation) * r;
				m_LocalScale = value == null ? s : Divide(s, value.lossyScale);
				Engine.ActiveChanged(m_GameObject, wasActive);
			}
		}
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

		public int childCount => m_Children.Count;
		public int GetChildCount() => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		// A child by name, or a path of names separated by '/'; inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (!c.m_Destroyed && c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? q : m_Parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition), m_LocalScale);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		// A vector with rotation and scale but no translation, back into local space.
		internal Vector3 InverseTransformVector(Vector3 v)
		{
			Vector3 q = m_Parent == null ? v : m_Parent.InverseTransformVector(v);
			return Divide(Quaternion.Inverse(m_LocalRotation) * q, m_LocalScale);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b) =>
			new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
	}
}
