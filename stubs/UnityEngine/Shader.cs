// Stand-in for the Unity engine (UnityEngine.Shader): a shader known only by its name.
namespace UnityEngine
{
	public class Shader : Object
	{
		private Shader(string name)
		{
			this.name = name;
		}

		/// <summary>Every shader name is taken as found, since no shader assets exist to look in.</summary>
		public static Shader Find(string name) => new Shader(name);
	}
}
