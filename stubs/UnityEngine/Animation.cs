// Stand-in for the Unity engine (UnityEngine.Animation, the legacy animation player): no clip runs; the one last
// played is kept and can be read back.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private string m_playing;

		public bool isPlaying => m_playing != null;

		public bool Play(string animation)
		{
			m_playing = animation;
			return true;
		}

		public bool IsPlaying(string name) => m_playing == name;
	}
}
