// Stand-in for the Unity engine (UnityEngine.Animation, the legacy animation player): there are no clips, so
// Play starts nothing (it answers true, as the engine does for a clip it has).
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool Play(string animation) => true;
	}
}
