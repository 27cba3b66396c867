// Stand-in for Unity Analytics Standard Events (UnityEngine.Analytics.AnalyticsEvent): each call sends
// Unity's standard event name and parameters, plus the caller's own, through Analytics.CustomEvent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class AnalyticsEvent
	{
		public static AnalyticsResult LevelStart(int levelIndex, IDictionary<string, object> eventData = null)
		{
			return Send("level_start", eventData, ("level_index", levelIndex));
		}

		public static AnalyticsResult LevelComplete(int levelIndex, IDictionary<string, object> eventData = null)
		{
			return Send("level_complete", eventData, ("level_index", levelIndex));
		}

		public static AnalyticsResult LevelFail(int levelIndex, IDictionary<string, object> eventData = null)
		{
			return Send("level_fail", eventData, ("level_index", levelIndex));
		}

		public static AnalyticsResult LevelQuit(int levelIndex, IDictionary<string, object> eventData = null)
		{
			return Send("level_quit", eventData, ("level_index", levelIndex));
		}

		public static AnalyticsResult AchievementUnlocked(string achievementId, IDictionary<string, object> eventData = null)
		{
			return Send("achievement_unlocked", eventData, ("achievement_id", achievementId));
		}

		public static AnalyticsResult AdStart(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
		{
			return Send("ad_start", eventData, ("rewarded", rewarded), ("network", advertisingNetwork), ("placement_id", placementId));
		}

		public static AnalyticsResult AdComplete(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
		{
			return Send("ad_complete", eventData, ("rewarded", rewarded), ("network", advertisingNetwork), ("placement_id", placementId));
		}

		public static AnalyticsResult AdSkip(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
		{
			return Send("ad_skip", eventData, ("rewarded", rewarded), ("network", advertisingNetwork), ("placement_id", placementId));
		}

		/// <summary>The standard parameters that have a value, then the caller's (a standard one wins on a shared name).</summary>
		private static AnalyticsResult Send(string eventName, IDictionary<string, object> eventData, params (string Name, object Value)[] standard)
		{
			var data = new Dictionary<string, object>();
			foreach ((string name, object value) in standard)
			{
				if (value != null)
				{
					data[name] = value;
				}
			}
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> parameter in eventData)
				{
					data.TryAdd(parameter.Key, parameter.Value);
				}
			}
			return Analytics.CustomEvent(eventName, data);
		}
	}
}
