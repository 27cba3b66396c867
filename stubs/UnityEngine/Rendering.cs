// Stand-in for the Unity engine (UnityEngine.Rendering enums and UnityEngine.MotionVectorGenerationMode): renderer settings, kept as data.
namespace UnityEngine.Rendering
{
	public enum LightProbeUsage
	{
		Off = 0,
		BlendProbes = 1,
	}

	public enum ReflectionProbeUsage
	{
		Off = 0,
		BlendProbes = 1,
	}

	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
	}
}

namespace UnityEngine
{
	public enum MotionVectorGenerationMode
	{
		Object = 1,
		ForceNoMotion = 2,
	}
}
