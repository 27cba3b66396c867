// Stand-in for the FMOD Studio API (FMOD.Studio.STOP_MODE, EVENT_CALLBACK_TYPE, EVENT_CALLBACK): how an
// event instance stops, and the callback FMOD calls on an instance's events.
using System;

namespace FMOD.Studio
{
	public enum STOP_MODE
	{
		ALLOWFADEOUT,
		IMMEDIATE
	}

	[Flags]
	public enum EVENT_CALLBACK_TYPE : uint
	{
		STOPPED = 0x00000020,
		ALL = 0xFFFFFFFF
	}

	public delegate RESULT EVENT_CALLBACK(EVENT_CALLBACK_TYPE type, EventInstance instance, IntPtr parameters);
}
