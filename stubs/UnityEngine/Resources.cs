// Stand-in for the Unity engine (UnityEngine.Resources): there are no asset files here, so a load answers null, as
// the engine does for a missing asset, unless the start program or a test has put a placeholder under that path in
// Contents (as a scene's objects come from EngineLoop.SceneContents).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Not Unity's: the assets a Resources folder would hold, by path; emptied by EngineLoop.Reset.</summary>
		public static readonly Dictionary<string, Object> Contents = new Dictionary<string, Object>();

		static Resources()
		{
			EngineLoop.Resetting += Contents.Clear;
		}

		public static Object Load(string path) => Contents.TryGetValue(path, out Object asset) ? asset : null;

		/// <summary>A component type gives that component of the prefab at the path, as Unity's does.</summary>
		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(typeof(T)))
			{
				return prefab.GetComponent(typeof(T)) as T;
			}
			return asset as T;
		}
	}
}
