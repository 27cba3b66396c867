// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer, LineRenderer): how an object would be drawn,
// kept as data; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_material;
		private readonly MaterialPropertyBlock m_propertyBlock = new MaterialPropertyBlock();

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		public MotionVectorGenerationMode motionVectorGenerationMode { get; set; } = MotionVectorGenerationMode.Object;

		/// <summary>The material, possibly shared with other renderers.</summary>
		public Material sharedMaterial
		{
			get
			{
				if (m_material == null)
				{
					m_material = CreateDefaultMaterial();
				}
				return m_material;
			}
			set => m_material = value;
		}

		/// <summary>This renderer's own material: one assigned here, or else, on first read, a copy of the shared one
		/// that is used from then on (so changing it changes no other renderer).</summary>
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared != null && shared.m_owner != this)
				{
					m_material = new Material(shared) { name = shared.name + " (Instance)", m_owner = this };
				}
				return m_material;
			}
			set
			{
				m_material = value;
				if (value != null)
				{
					value.m_owner = this;
				}
			}
		}

		/// <summary>The material a new renderer of this kind starts with (none).</summary>
		internal virtual Material CreateDefaultMaterial() => null;

		/// <summary>Copies this renderer's property values into the block, replacing what it held.</summary>
		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
			properties.CopyFrom(m_propertyBlock);
		}

		/// <summary>Replaces this renderer's property values with a copy of the block's (none for null).</summary>
		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (properties == null)
			{
				m_propertyBlock.Clear();
			}
			else
			{
				m_propertyBlock.CopyFrom(properties);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
	}
}
