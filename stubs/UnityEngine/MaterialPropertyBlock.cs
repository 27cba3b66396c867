// Stand-in for the Unity engine (UnityEngine.MaterialPropertyBlock): per-renderer property values laid over its material.
using System.Collections.Generic;

namespace UnityEngine
{
	public class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		internal readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public void SetColor(string name, Color value) => m_colors[name] = value;

		public void SetTexture(string name, Texture value) => m_textures[name] = value;

		public void Clear()
		{
			m_colors.Clear();
			m_textures.Clear();
		}

		internal void CopyFrom(MaterialPropertyBlock source)
		{
			Clear();
			foreach (KeyValuePair<string, Color> pair in source.m_colors)
			{
				m_colors[pair.Key] = pair.Value;
			}
			foreach (KeyValuePair<string, Texture> pair in source.m_textures)
			{
				m_textures[pair.Key] = pair.Value;
			}
		}
	}
}
