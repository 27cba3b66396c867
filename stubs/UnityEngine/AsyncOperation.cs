// Stand-in for the Unity engine (UnityEngine.AsyncOperation): the handle of a scene load or unload that
// EngineLoop completes at the end of a frame; coroutines can yield it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private bool m_allowSceneActivation = true;

		public bool isDone { get; private set; }

		/// <summary>0 while queued, 0.9 while held back by allowSceneActivation, 1 when done.</summary>
		public float progress { get; private set; }

		public bool allowSceneActivation
		{
			get { return m_allowSceneActivation; }
			set
			{
				m_allowSceneActivation = value;
				if (!value && !isDone)
				{
					progress = 0.9f;
				}
			}
		}

		internal void Complete()
		{
			isDone = true;
			progress = 1f;
		}
	}
}
