// Stand-in for the Unity engine (UnityEngine.ScriptableObject): a data object that lives outside any
// scene. CreateInstance gives its null serialized fields empty values, as the engine's serializer does.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			SerializedDefaults.Apply(instance);
			return instance;
		}
	}
}
