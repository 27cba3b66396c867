/*
 * Forwards error and exception log messages to Unity Analytics as a custom "Error" event, sending
 * each distinct message once. OnLog has the shape of Unity's log callback. m_crashSent holds the
 * condition@stackTrace keys already sent during this instance's life.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class CrashToAnalytics
{
    private HashSet<string> m_crashSent = new HashSet<string>();

	public CrashToAnalytics ()
    {
	}

    public void OnLog (string condition, string stackTrace, LogType type)
    {
        // Warnings, asserts and plain logs are ignored.
        if (type == LogType.Exception || type == LogType.Error)
        {
            string gameInfo = condition + "@" + stackTrace;
            if (!m_crashSent.Contains(gameInfo))
            {
                // The key is recorded before sending, so a failed send is not retried.
                m_crashSent.Add(gameInfo);

                string eventName = "Error";

                AnalyticsResult res;
                IDictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("type", type);
                eventData.Add("stackTrace", stackTrace);
                eventData.Add("condition", condition);
                eventData.Add("version", Application.version);

                res = Analytics.CustomEvent(eventName, eventData);

                // If the event is too large, it is resent with the stack trace cut to at most 250
                // characters; if it is still too large, it is sent with the stack trace replaced
                // by "none", and that third result is not checked.
                if(res == AnalyticsResult.SizeLimitReached)
                {
                    stackTrace = stackTrace.Substring(0, System.Math.Min(250, stackTrace.Length));
                    eventData = new Dictionary<string, object>();
                    eventData.Add("type", type);
                    eventData.Add("stackTrace", stackTrace);
                    eventData.Add("condition", condition);
                    eventData.Add("version", Application.version);

                    eventName = "Error";
                    res = Analytics.CustomEvent(eventName, eventData);
                    if(res == AnalyticsResult.SizeLimitReached)
                    {
                        eventData = new Dictionary<string, object>();
                        eventData.Add("type", type);
                        eventData.Add("stackTrace", "none");
                        eventData.Add("condition", condition);
                        eventData.Add("version", Application.version);
                        Analytics.CustomEvent(eventName, eventData);
                    }
                }
            }
            
        }
    }
}
