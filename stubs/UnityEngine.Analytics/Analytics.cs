// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics, AnalyticsEvent, AnalyticsResult). Nothing
// is sent anywhere: each accepted event is logged and kept in memory, readable through
// Analytics.SentEvents. Events are checked against Unity's limits for a custom event: at most 10
// parameters, and at most 500 characters in all parameter names and values together.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		TooManyItems,
		SizeLimitReached
	}

	/// <summary>An event that Analytics accepted (stand-in only).</summary>
	public sealed class SentAnalyticsEvent
	{
		internal SentAnalyticsEvent(string name, Dictionary<string, object> data)
		{
			Name = name;
			Data = data;
		}

		public string Name { get; }
		public IReadOnlyDictionary<string, object> Data { get; }
	}

	public static class Analytics
	{
		private const int MaxParameters = 10;
		private const int MaxParameterCharacters = 500;

		private static readonly List<SentAnalyticsEvent> s_sentEvents = new List<SentAnalyticsEvent>();

		static Analytics()
		{
			EngineLoop.Resetting += s_sentEvents.Clear;
		}

		/// <summary>The accepted events, oldest first (stand-in only; cleared by EngineLoop.Reset).</summary>
		public static IReadOnlyList<SentAnalyticsEvent> SentEvents => s_sentEvents;

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			if (data.Count > MaxParameters)
			{
				return AnalyticsResult.TooManyItems;
			}
			int characters = 0;
			var text = new StringBuilder(customEventName);
			foreach (KeyValuePair<string, object> parameter in data)
			{
				string value = parameter.Value?.ToString() ?? string.Empty;
				characters += parameter.Key.Length + value.Length;
				text.Append(' ').Append(parameter.Key).Append('=').Append(value);
			}
			if (characters > MaxParameterCharacters)
			{
				return AnalyticsResult.SizeLimitReached;
			}
			s_sentEvents.Add(new SentAnalyticsEvent(customEventName, data));
			Debug.Log("Analytics: " + text);
			return AnalyticsResult.Ok;
		}
	}
}
