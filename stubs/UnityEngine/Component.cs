// Stand-in for the Unity engine (UnityEngine.Component, UnityEngine.Behaviour): a part attached to a
// GameObject, with lookups that go through its GameObject, and the enabled switch of behaviours.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		/// <summary>The GameObject whose AddComponent is constructing a component right now.</summary>
		[ThreadStatic]
		internal static GameObject s_constructingFor;

		internal GameObject m_gameObject;

		public Component()
		{
			m_gameObject = s_constructingFor;
		}

		public GameObject gameObject => m_gameObject;

		public Transform transform => m_gameObject?.m_transform;

		internal override string GetName() => m_gameObject != null ? m_gameObject.m_name : m_name;

		internal override void SetName(string value)
		{
			if (m_gameObject != null)
			{
				m_gameObject.m_name = value;
			}
			else
			{
				m_name = value;
			}
		}

		public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

		/// <summary>The component is gone (its GameObject's list no longer needs to drop it).</summary>
		internal virtual void MarkDestroyed()
		{
			m_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled)
				{
					return;
				}
				m_enabled = value;
				OnEnabledChanged();
			}
		}

		public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;

		internal virtual void OnEnabledChanged()
		{
		}
	}
}
