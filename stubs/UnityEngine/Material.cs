// Stand-in for the Unity engine (UnityEngine.Material): a shader and the named properties set on it, with nothing drawn.
using System.Collections.Immutable;

namespace UnityEngine
{
	public class Material : Object
	{
		// Immutable, so a member-wise copy (Instantiate) never shares later changes with its original.
		private ImmutableDictionary<string, Color> m_colors = ImmutableDictionary<string, Color>.Empty;
		private ImmutableDictionary<string, Texture> m_textures = ImmutableDictionary<string, Texture>.Empty;

		/// <summary>The renderer that took this material as its own (see Renderer.material).</summary>
		internal Renderer m_owner;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A copy of the source's shader and properties.</summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_colors = source.m_colors;
			m_textures = source.m_textures;
		}

		public Shader shader { get; set; }

		public Texture mainTexture
		{
			get => GetTexture("_MainTex");
			set => SetTexture("_MainTex", value);
		}

		public void SetColor(string name, Color value) => m_colors = m_colors.SetItem(name, value);

		public void SetTexture(string name, Texture value) => m_textures = m_textures.SetItem(name, value);

		public Texture GetTexture(string name) => m_textures.TryGetValue(name, out Texture value) ? value : null;
	}
}
