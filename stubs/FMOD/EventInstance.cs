// Stand-in for the FMOD Studio API (FMOD.Studio.EventInstance): a handle to one instance of a sound event.
// No sound is played: the instance keeps what the code sets (playing or stopped, timeline position,
// callback) and reads it back; parameter values are accepted and not kept. Copies of the handle share
// that state, as FMOD handles do; a default handle is invalid, and so is every handle made before the
// engine stand-in was reset (EngineLoop.Reset restarts the sound system with the engine).
using System;

namespace FMOD.Studio
{
	public struct EventInstance
	{
		internal sealed class State
		{
			public bool Playing;
			public int TimelinePosition;
			public bool Released;
			public EVENT_CALLBACK Callback;
			public EVENT_CALLBACK_TYPE CallbackMask;
			public int Generation = s_generation;
		}

		private static int s_generation;

		static EventInstance()
		{
			UnityEngine.EngineLoop.Resetting += () => s_generation++;
		}

		private readonly State m_state;

		internal static EventInstance Create()
		{
			return new EventInstance(new State());
		}

		private EventInstance(State state)
		{
			m_state = state;
		}

		public bool isValid()
		{
			return m_state != null && m_state.Generation == s_generation;
		}

		public RESULT start()
		{
			if (!isValid())
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			m_state.Playing = true;
			return RESULT.OK;
		}

		/// <summary>
		/// Stops at once (there is no sound to fade out); a playing instance then calls its callback
		/// with STOPPED if its mask asks for it.
		/// </summary>
		public RESULT stop(STOP_MODE mode)
		{
			if (!isValid())
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			if (!m_state.Playing)
			{
				return RESULT.OK;
			}
			m_state.Playing = false;
			if (m_state.Callback != null && (m_state.CallbackMask & EVENT_CALLBACK_TYPE.STOPPED) != 0)
			{
				m_state.Callback(EVENT_CALLBACK_TYPE.STOPPED, this, IntPtr.Zero);
			}
			if (m_state.Released)
			{
				m_state.Generation = -1;
			}
			return RESULT.OK;
		}

		/// <summary>
		/// Marks the instance to be destroyed once it stops; a stopped one is destroyed at once.
		/// </summary>
		public RESULT release()
		{
			if (!isValid())
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			m_state.Released = true;
			if (!m_state.Playing)
			{
				m_state.Generation = -1;
			}
			return RESULT.OK;
		}

		public RESULT setParameterValue(string name, float value)
		{
			if (!isValid())
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			return RESULT.OK;
		}

		public RESULT setTimelinePosition(int position)
		{
			if (!isValid())
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			m_state.TimelinePosition = position;
			return RESULT.OK;
		}

		public RESULT getTimelinePosition(out int position)
		{
			if (!isValid())
			{
				position = 0;
				return RESULT.ERR_INVALID_HANDLE;
			}
			position = m_state.TimelinePosition;
			return RESULT.OK;
		}

		/// <summary>Sets the instance's one callback; null removes it.</summary>
		public RESULT setCallback(EVENT_CALLBACK callback, EVENT_CALLBACK_TYPE callbackmask = EVENT_CALLBACK_TYPE.ALL)
		{
			if (!isValid())
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			m_state.Callback = callback;
			m_state.CallbackMask = callbackmask;
			return RESULT.OK;
		}
	}
}
