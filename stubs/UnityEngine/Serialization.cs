// Stand-in for the Unity engine's serializer, in the two places the game sees it: the empty values it gives
// null serialized fields of a new script (SerializedDefaults), and the copy Instantiate makes (ObjectCloner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class SerializedDefaults
	{
		/// <summary>The engine's depth limit for nested serializable classes.</summary>
		internal const int MaxDepth = 10;

		/// <summary>Null public or [SerializeField] fields of string, array, List and [Serializable] class type get
		/// "", an empty array, an empty list or a new instance (itself filled the same way). Object references stay null.</summary>
		public static void Apply(object target) => Apply(target, 0);

		private static void Apply(object target, int depth)
		{
			foreach (FieldInfo field in OwnFields(target.GetType()))
			{
				if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.FieldType.IsValueType
					|| !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))
					|| field.GetValue(target) != null)
				{
					continue;
				}
				object value = EmptyValue(field.FieldType, depth);
				if (value != null)
				{
					field.SetValue(target, value);
				}
			}
		}

		private static object EmptyValue(Type type, int depth)
		{
			if (type == typeof(string))
			{
				return "";
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && !IsContainer(type.GetElementType()) ? Array.CreateInstance(type.GetElementType(), 0) : null;
			}
			if (IsList(type))
			{
				return IsContainer(type.GetGenericArguments()[0]) ? null : Activator.CreateInstance(type);
			}
			if (IsSerializableClass(type) && depth < MaxDepth)
			{
				object instance = NewInstance(type);
				Apply(instance, depth + 1);
				return instance;
			}
			return null;
		}

		private static bool IsContainer(Type type) => type.IsArray || IsList(type);

		internal static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

		/// <summary>A plain [Serializable] class of the game (not an engine Object, not a System type).</summary>
		internal static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
				&& !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
				&& !(type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
		}

		internal static object NewInstance(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>Instance fields of the type and its bases, stopping at the engine's own base classes.</summary>
		internal static IEnumerable<FieldInfo> OwnFields(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(flags))
				{
					yield return field;
				}
			}
		}

		private static bool IsEngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform)
				|| t == typeof(ScriptableObject) || t == typeof(Object);
		}
	}

	/// <summary>Instantiate: copies a GameObject tree with its components, or another Object.</summary>
	internal static class ObjectCloner
	{
		public static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is GameObject || original is Component)
			{
				return CloneTree(original, parent, worldPositionStays, placement);
			}
			Object clone;
			if (original is ScriptableObject)
			{
				clone = (Object)SerializedDefaults.NewInstance(original.GetType());
				CopyFields(original, clone, new Dictionary<Object, Object>(), 0);
			}
			else
			{
				clone = original.CloneShallow();
			}
			clone.m_destroyed = false;
			clone.m_destroyPending = false;
			clone.m_name = original.m_name + "(Clone)";
			clone.hideFlags = original.hideFlags;
			return clone;
		}

		private static Object CloneTree(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement)
		{
			GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CreateCopies(sourceRoot, map, sources);
			root.m_name = sourceRoot.m_name + "(Clone)";

			foreach (Component source in sources)
			{
				Component copy = (Component)map[source];
				CopyFields(source, copy, map, 0);
				if (source is Behaviour behaviour)
				{
					((Behaviour)copy).m_enabled = behaviour.m_enabled;
				}
			}

			// The root stays inactive until it has its place, then wakes up if active.
			Transform t = root.m_transform;
			Transform sourceTransform = sourceRoot.m_transform;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			if (placement.HasValue)
			{
				t.position = placement.Value.position;
				t.rotation = placement.Value.rotation;
			}
			else if (parent == null || worldPositionStays)
			{
				t.position = sourceTransform.position;
				t.rotation = sourceTransform.rotation;
			}
			root.m_activeSelf = sourceRoot.m_activeSelf;
			if (root.activeInHierarchy)
			{
				root.PropagateActivation(true);
			}
			return map[original];
		}

		/// <summary>New GameObjects and components mirroring the tree, still inactive and without field values.</summary>
		private static GameObject CreateCopies(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.m_name);
			copy.m_activeSelf = false;
			copy.tag = source.tag;
			copy.hideFlags = source.hideFlags;
			map[source] = copy;
			if (source.m_transform is RectTransform sourceRect)
			{
				((RectTransform)copy.AddComponent(typeof(RectTransform))).CopyRectValues(sourceRect);
			}
			copy.m_transform.CopyLocalValues(source.m_transform);
			map[source.m_transform] = copy.m_transform;
			foreach (Component component in source.m_components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component componentCopy = copy.CreateComponent(component.GetType());
				if (componentCopy is MonoBehaviour behaviour)
				{
					EngineLoop.s_behaviours.Add(behaviour);
				}
				map[component] = componentCopy;
				sources.Add(component);
			}
			foreach (Transform child in source.m_transform.m_children)
			{
				GameObject childCopy = CreateCopies(child.gameObject, map, sources);
				childCopy.m_activeSelf = child.gameObject.m_activeSelf;
				childCopy.m_transform.m_parent = copy.m_transform;
				copy.m_transform.m_children.Add(childCopy.m_transform);
			}
			return copy;
		}

		/// <summary>Copies every field the engine would carry over: Object references (remapped into the copy),
		/// values, strings, arrays and lists (as new ones), [Serializable] classes (as new ones). Fields of other
		/// classes (dictionaries, delegates, plain classes) keep what the copy's constructor gave them.</summary>
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo field in SerializedDefaults.OwnFields(source.GetType()))
			{
				if (IsKeptFromConstructor(field.FieldType))
				{
					continue;
				}
				field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
			}
		}

		private static bool IsKeptFromConstructor(Type type)
		{
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				return true;
			}
			return type.IsClass && !type.IsAbstract && type != typeof(object) && type != typeof(string) && !type.IsArray
				&& !SerializedDefaults.IsList(type) && !typeof(Object).IsAssignableFrom(type) && !SerializedDefaults.IsSerializableClass(type);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null:
					return null;
				case Object obj:
					return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
				case Array array:
					Array arrayCopy = (Array)array.Clone();
					if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
					{
						for (int i = 0; i < arrayCopy.Length; i++)
						{
							arrayCopy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
						}
					}
					return arrayCopy;
			}
			Type type = value.GetType();
			if (SerializedDefaults.IsList(type))
			{
				IList list = (IList)value;
				IList listCopy = (IList)Activator.CreateInstance(type, list.Count);
				foreach (object item in list)
				{
					listCopy.Add(CopyValue(item, map, depth));
				}
				return listCopy;
			}
			if (SerializedDefaults.IsSerializableClass(type))
			{
				if (depth >= SerializedDefaults.MaxDepth)
				{
					return null;
				}
				object copy = SerializedDefaults.NewInstance(type);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
