// Stand-in for the Unity engine (UnityEngine.Object): the base of everything the engine owns, with its
// name, instance id, destruction (at the end of the frame, after a delay, or at once), the operators under
// which a destroyed object equals null, Instantiate and FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextInstanceID = 1;

		internal int m_instanceID;
		internal string m_name = "";
		/// <summary>Destroyed for real: compares equal to null from now on.</summary>
		internal bool m_destroyed;
		/// <summary>Destroy was called; the object goes at the end of the frame.</summary>
		internal bool m_destroyPending;

		public Object()
		{
			m_instanceID = s_nextInstanceID++;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() => m_name;
		internal virtual void SetName(string value) => m_name = value;

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => m_instanceID;

		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		public override int GetHashCode() => m_instanceID;

		public override bool Equals(object other)
		{
			if (other is Object o)
			{
				return this == o;
			}
			return other == null && IsNull(this);
		}

		private static bool IsNull(Object o) => o is null || o.m_destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object exists) => !IsNull(exists);

		// ---- destruction ----

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		/// <summary>Removes the object at the end of the frame, or t seconds (game time) from now.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			if (t > 0f)
			{
				EngineLoop.s_delayedDestroys.Add((obj, Time.s_time + t));
				return;
			}
			if (!obj.m_destroyPending)
			{
				obj.m_destroyPending = true;
				EngineLoop.s_destroyQueue.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj) => DestroyNow(obj);

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);

		/// <summary>Destroys the object now, with OnDisable and OnDestroy on the behaviours it takes away.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			if (obj is GameObject go)
			{
				go.DestroyTree();
			}
			else if (obj is Transform t)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead. (" + t.name + ")");
			}
			else if (obj is Component c)
			{
				c.gameObject.DestroyComponent(c);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		/// <summary>Keeps the object's root GameObject through Single scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go))
			{
				return;
			}
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_scene = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
		}

		// ---- finding ----

		/// <summary>The first object of type T on an active GameObject (the GameObject itself or one of its components).</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (go is T self)
				{
					found.Add(self);
				}
				foreach (Component c in go.m_components)
				{
					if (c is T t)
					{
						found.Add(t);
					}
				}
			}
			return found.ToArray();
		}

		// ---- Instantiate ----

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Clone(original, null, false, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Clone(original, parent, false, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)ObjectCloner.Clone(original, parent, worldPositionStays, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)ObjectCloner.Clone(original, null, false, (position, rotation));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Clone(original, parent, false, (position, rotation));
		}

		/// <summary>A member-wise copy with a new instance id, for objects that are not GameObjects or components.</summary>
		internal Object CloneShallow()
		{
			Object clone = (Object)MemberwiseClone();
			clone.m_instanceID = s_nextInstanceID++;
			return clone;
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		DontSave = 52
	}
}
