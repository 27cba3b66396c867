// Stand-in for the FMOD Studio API (FMOD.Studio.Bus): a handle to a mixer bus. Nothing is mixed: the bus
// keeps the volume the code sets. Handles from RuntimeManager.GetBus with the same path share it; a
// default handle is invalid.
namespace FMOD.Studio
{
	public struct Bus
	{
		internal sealed class State
		{
			public float Volume = 1f;
		}

		private readonly State m_state;

		internal Bus(State state)
		{
			m_state = state;
		}

		public bool isValid()
		{
			return m_state != null;
		}

		public RESULT setVolume(float volume)
		{
			if (m_state == null)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			m_state.Volume = volume;
			return RESULT.OK;
		}
	}
}
