// Stand-in for the FMOD for Unity integration (FMODUnity.RuntimeManager, EventNotFoundException,
// EventRefAttribute). There are no sound banks: every "event:/..." path names an event and every
// "bus:/..." path a bus; any other event name is not found.
using System;
using System.Collections.Generic;
using FMOD.Studio;

namespace FMODUnity
{
	public static class RuntimeManager
	{
		private static readonly Dictionary<string, Bus.State> s_buses = new Dictionary<string, Bus.State>();

		/// <exception cref="EventNotFoundException">The path is not an "event:/..." path.</exception>
		public static EventInstance CreateInstance(string path)
		{
			if (path == null || !path.StartsWith("event:/", StringComparison.Ordinal))
			{
				throw new EventNotFoundException(path);
			}
			return EventInstance.Create();
		}

		/// <summary>The bus at that path, or an invalid handle when the path is not a "bus:/..." path.</summary>
		public static Bus GetBus(string path)
		{
			if (path == null || !path.StartsWith("bus:/", StringComparison.Ordinal))
			{
				return new Bus();
			}
			if (!s_buses.TryGetValue(path, out Bus.State state))
			{
				state = new Bus.State();
				s_buses.Add(path, state);
			}
			return new Bus(state);
		}
	}

	public class EventNotFoundException : Exception
	{
		public EventNotFoundException(string path)
			: base("FMOD Studio event not found '" + path + "'")
		{
		}
	}

	/// <summary>Marks a string field as an FMOD event path picked in the inspector.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EventRefAttribute : Attribute
	{
	}
}
