using System;
using System.Collections.Generic;

/// <summary>
/// MainThread's queue: BeginInvoke may be called from any thread, and Update, called once per frame
/// on the main thread, runs what was queued before it, in order. Actions queued while it runs wait
/// for the next Update.
/// </summary>
public class InvokePump
{
	private readonly object m_lock = new object();
	private readonly List<Action> m_queued = new List<Action>();

	public void BeginInvoke(Action action)
	{
		lock (m_lock)
		{
			m_queued.Add(action);
		}
	}

	public void Update()
	{
		Action[] actions;
		lock (m_lock)
		{
			if (m_queued.Count == 0)
			{
				return;
			}
			actions = m_queued.ToArray();
			m_queued.Clear();
		}

		foreach (Action action in actions)
		{
			action();
		}
	}
}
