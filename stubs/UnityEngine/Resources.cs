// Stand-in for the Unity engine (UnityEngine.Resources): there are no assets here, so every load answers
// null, as the engine does for a missing asset.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) => null;

		public static T Load<T>(string path) where T : Object => null;
	}
}
