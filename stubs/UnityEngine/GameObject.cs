// Stand-in for the Unity engine (UnityEngine.GameObject): a named node of the scene with a Transform and
// components, activation with Awake/OnEnable/OnDisable, component lookups in creation order, tags, and the
// static Find functions over the live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>Every GameObject not yet destroyed, in creation order (destroyed ones are purged each frame).</summary>
		internal static readonly List<GameObject> s_all = new List<GameObject>();

		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		/// <summary>Handle of the scene this object was created in (used for root objects).</summary>
		internal int m_scene;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_name = name;
			m_scene = SceneManagement.SceneManager.HandleForNewObject();
			s_all.Add(this);
			m_transform = (Transform)CreateComponent(typeof(Transform));
		}

		public Transform transform => m_transform;

		public GameObject gameObject => this;

		public string tag { get; set; } = "Untagged";

		public bool CompareTag(string tag) => this.tag == tag;

		public bool activeSelf => m_activeSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>The scene this object belongs to: the one of its root.</summary>
		internal int SceneHandle => m_transform.root.gameObject.m_scene;

		public void SetActive(bool value)
		{
			if (value == m_activeSelf)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			if (activeInHierarchy != wasActive)
			{
				PropagateActivation(!wasActive);
			}
		}

		/// <summary>Awake/OnEnable (or OnDisable) on this object and its children that follow it, parents first.</summary>
		internal void PropagateActivation(bool activating)
		{
			if (m_destroyed || activeInHierarchy != activating || SceneManagement.SceneManager.IsBuilding)
			{
				return;
			}
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour behaviour && !behaviour.m_destroyed)
				{
					if (activating)
					{
						behaviour.OnBecameActive();
					}
					else
					{
						behaviour.OnBecameInactive();
					}
				}
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf)
				{
					child.gameObject.PropagateActivation(activating);
				}
			}
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform))
			{
				return ReplaceTransformWithRectTransform();
			}
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.m_Type0) == null)
				{
					AddComponent(required.m_Type0);
				}
			}
			Component component = CreateComponent(componentType);
			if (component is MonoBehaviour behaviour)
			{
				SerializedDefaults.Apply(behaviour);
				EngineLoop.s_behaviours.Add(behaviour);
				if (activeInHierarchy && !SceneManagement.SceneManager.IsBuilding)
				{
					behaviour.OnBecameActive();
				}
			}
			return component;
		}

		/// <summary>Constructs the component with this object as its owner (so its constructor already sees it).</summary>
		internal Component CreateComponent(Type componentType)
		{
			GameObject previous = Component.s_constructingFor;
			Component.s_constructingFor = this;
			Component component;
			try
			{
				component = (Component)Activator.CreateInstance(componentType, true);
			}
			finally
			{
				Component.s_constructingFor = previous;
			}
			component.m_gameObject = this;
			m_components.Add(component);
			return component;
		}

		private RectTransform ReplaceTransformWithRectTransform()
		{
			if (m_transform is RectTransform existing)
			{
				return existing;
			}
			Transform old = m_transform;
			RectTransform rect = (RectTransform)CreateComponent(typeof(RectTransform));
			m_components.Remove(rect);
			m_components[m_components.IndexOf(old)] = rect;
			rect.TakeOver(old);
			m_transform = rect;
			old.m_destroyed = true;
			return rect;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			CollectComponents(found);
			return found.ToArray();
		}

		private void CollectComponents<T>(List<T> found)
		{
			foreach (Component c in m_components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		/// <summary>Depth first, this object first; objects inactive in the hierarchy are skipped unless asked for.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			CollectComponents(found);
			foreach (Transform child in m_transform.m_children)
			{
				child.gameObject.CollectInChildren(found, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					T found = t.gameObject.GetComponent<T>();
					if (found != null)
					{
						return found;
					}
				}
			}
			return default;
		}

		// ---- destruction ----

		/// <summary>OnDisable over the whole tree, then OnDestroy over it, then everything in it is gone.</summary>
		internal void DestroyTree()
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					(c as MonoBehaviour)?.SendDisableIfLive();
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					(c as MonoBehaviour)?.SendDestroyIfAwoken();
				}
			}
			m_transform.m_parent?.m_children.Remove(m_transform);
			foreach (GameObject go in tree)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
				{
					c.MarkDestroyed();
				}
			}
		}

		private void CollectTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in m_transform.m_children)
			{
				child.gameObject.CollectTree(tree);
			}
		}

		internal void DestroyComponent(Component component)
		{
			if (component is MonoBehaviour behaviour)
			{
				behaviour.SendDisableIfLive();
				behaviour.SendDestroyIfAwoken();
			}
			m_components.Remove(component);
			component.MarkDestroyed();
		}

		/// <summary>Marks this object and its components destroyed, sending no message (engine reset, for every object).</summary>
		internal void DestroySilently()
		{
			m_destroyed = true;
			foreach (Component c in m_components)
			{
				c.MarkDestroyed();
			}
		}

		// ---- finding ----

		/// <summary>The first active object with this name; a name with '/' is a path from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in s_all)
				{
					if (go.m_destroyed || go.m_transform.m_parent != null || go.name != rootName || !go.activeInHierarchy)
					{
						continue;
					}
					Transform found = slash < 0 ? go.m_transform : go.m_transform.Find(path.Substring(slash + 1));
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in s_all)
			{
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in s_all)
			{
				if (!go.m_destroyed && go.tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
