// Stand-in for the Unity engine (UnityEngine.Font): a font by name and size; there are no OS fonts here beyond one
// default name.
namespace UnityEngine
{
	public class Font : Object
	{
		private static readonly string[] s_osFontNames = { "Arial" };

		public Font(string name)
		{
			this.name = name;
		}

		public int fontSize { get; private set; }

		public static string[] GetOSInstalledFontNames() => (string[])s_osFontNames.Clone();

		public static Font CreateDynamicFontFromOSFont(string fontname, int size)
		{
			return new Font(fontname) { fontSize = size };
		}
	}
}
