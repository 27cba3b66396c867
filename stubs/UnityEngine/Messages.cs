// Stand-in for the Unity engine's message dispatch: finds Awake, Start, Update and the other messages on
// a script type by name, private ones too, walking base classes, and calls them as the engine does
// (an exception is logged and the frame goes on).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class MessageTable
	{
		private static readonly Dictionary<Type, MessageTable> s_tables = new Dictionary<Type, MessageTable>();

		public readonly MethodInfo Awake;
		public readonly MethodInfo OnEnable;
		public readonly MethodInfo Start;
		public readonly MethodInfo FixedUpdate;
		public readonly MethodInfo Update;
		public readonly MethodInfo LateUpdate;
		public readonly MethodInfo OnDisable;
		public readonly MethodInfo OnDestroy;
		public readonly MethodInfo OnApplicationPause;
		public readonly MethodInfo OnApplicationQuit;
		public readonly MethodInfo OnTriggerEnter2D;

		private MessageTable(Type type)
		{
			Awake = Find(type, "Awake", Type.EmptyTypes);
			OnEnable = Find(type, "OnEnable", Type.EmptyTypes);
			Start = Find(type, "Start", Type.EmptyTypes);
			FixedUpdate = Find(type, "FixedUpdate", Type.EmptyTypes);
			Update = Find(type, "Update", Type.EmptyTypes);
			LateUpdate = Find(type, "LateUpdate", Type.EmptyTypes);
			OnDisable = Find(type, "OnDisable", Type.EmptyTypes);
			OnDestroy = Find(type, "OnDestroy", Type.EmptyTypes);
			OnApplicationPause = Find(type, "OnApplicationPause", new[] { typeof(bool) });
			OnApplicationQuit = Find(type, "OnApplicationQuit", Type.EmptyTypes);
			OnTriggerEnter2D = Find(type, "OnTriggerEnter2D", new[] { typeof(Collider2D) });
		}

		public static MessageTable For(Type type)
		{
			if (!s_tables.TryGetValue(type, out MessageTable table))
			{
				table = new MessageTable(type);
				s_tables[type] = table;
			}
			return table;
		}

		/// <summary>The instance method of that name and parameters declared nearest to the type, below MonoBehaviour.</summary>
		public static MethodInfo Find(Type type, string name, Type[] parameters)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(name, flags, null, parameters, null);
				if (method != null && !method.IsGenericMethodDefinition)
				{
					return method;
				}
			}
			return null;
		}

		/// <summary>Calls the message if the type has it; returns what it returned.</summary>
		public static object Call(MonoBehaviour target, MethodInfo method, params object[] args)
		{
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}
	}
}
