// Stand-in for the Unity engine (UnityEngine.Transform, UnityEngine.Space): the position, rotation and
// scale of a GameObject and its place among its parent's children. A world position is the parent's world
// position plus the parent's rotation applied to the local position scaled by the parent's scale. No rendering.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition = Vector3.zero;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;

		protected Transform()
		{
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		// ---- world values ----

		public Vector3 position
		{
			get
			{
				if (m_parent == null)
				{
					return m_localPosition;
				}
				return m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, m_localPosition);
			}
			set
			{
				m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		/// <summary>The world scale, as the product of the local scales (rotation skew is ignored).</summary>
		public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

		/// <summary>The world point as a point in this transform's local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
			Vector3 scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		private static float Divide(float value, float scale) => scale == 0f ? 0f : value / scale;


		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount => m_children.Count;

		public void SetParent(Transform parent) => SetParent(parent, true);

		/// <summary>Moves this transform under the parent (last child); keeps the world position, rotation and
		/// scale when worldPositionStays, the local ones otherwise.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_parent)
			{
				return;
			}
			for (Transform t = parent; t != null; t = t.m_parent)
			{
				if (t == this)
				{
					Debug.LogError("Cannot make a transform a child of itself or of its own children.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			// A root keeps the scene it lived in; a child follows its root's scene.
			gameObject.m_scene = gameObject.SceneHandle;

			m_parent?.m_children.Remove(this);
			m_parent = parent;
			m_parent?.m_children.Add(this);

			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = m_parent == null ? Vector3.one : m_parent.lossyScale;
				m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (gameObject.activeInHierarchy != wasActive)
			{
				gameObject.PropagateActivation(!wasActive);
			}
		}

		public Transform GetChild(int index) => m_children[index];

		public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (m_parent == null)
			{
				return;
			}
			List<Transform> siblings = m_parent.m_children;
			siblings.Remove(this);
			siblings.Insert(System.Math.Clamp(index, 0, siblings.Count), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		/// <summary>The descendant at this path of child names separated by '/' (inactive ones included).</summary>
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// <summary>Takes over the place and local values of the Transform it replaces (AddComponent of a RectTransform).</summary>
		internal void TakeOver(Transform old)
		{
			m_localPosition = old.m_localPosition;
			m_localRotation = old.m_localRotation;
			m_localScale = old.m_localScale;
			m_parent = old.m_parent;
			if (m_parent != null)
			{
				m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
			}
			m_children.AddRange(old.m_children);
			foreach (Transform child in m_children)
			{
				child.m_parent = this;
			}
			old.m_parent = null;
			old.m_children.Clear();
		}

		/// <summary>Copies the local values of another transform (Instantiate).</summary>
		internal void CopyLocalValues(Transform other)
		{
			m_localPosition = other.m_localPosition;
			m_localRotation = other.m_localRotation;
			m_localScale = other.m_localScale;
		}
	}

	public enum Space
	{
		World = 0
	}
}
