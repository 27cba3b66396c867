// Stand-in for the Unity engine (UnityEngine.AnimationCurve): a curve's keys come from the inspector, in the
// scenes and prefabs that are not here, and nothing else gives it any; so every curve is empty and evaluates
// to 0, as an empty curve does in the engine.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		public float Evaluate(float time) => 0f;
	}
}
