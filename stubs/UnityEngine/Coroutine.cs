// Stand-in for the Unity engine's coroutines (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil) and the scheduler that resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Waits that many seconds of game time (scaled by Time.timeScale).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	/// <summary>Waits that many seconds of unscaled time.</summary>
	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSecondsRealtime(float time)
		{
			m_seconds = time;
		}
	}

	/// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Resumes on the first frame (after this one) where the predicate holds.</summary>
	public sealed class WaitUntil : YieldInstruction
	{
		internal readonly Func<bool> m_predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_predicate = predicate;
		}
	}

	/// <summary>A running coroutine: a stack of nested enumerators and what the top one waits on.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_waitingOn;
		internal int m_yieldFrame;
		internal double m_resumeAt;
		internal bool m_done;
		/// <summary>Coroutines that yielded this one and resume when it finishes.</summary>
		internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
			m_stack.Push(routine);
		}
	}

	internal static class CoroutineRunner
	{
		private static readonly List<Coroutine> s_running = new List<Coroutine>();

		public static void Start(Coroutine coroutine)
		{
			s_running.Add(coroutine);
			Advance(coroutine);
		}

		/// <summary>Stops the coroutine where it is; coroutines waiting on it stay waiting.</summary>
		public static void Stop(Coroutine coroutine)
		{
			coroutine.m_done = true;
			coroutine.m_owner.m_coroutines.Remove(coroutine);
		}

		public static void Clear() => s_running.Clear();

		/// <summary>After Update: coroutines waiting on null, seconds, a predicate or an AsyncOperation.</summary>
		public static void ResumeAfterUpdate()
		{
			foreach (Coroutine coroutine in s_running.ToArray())
			{
				if (!coroutine.m_done && !(coroutine.m_waitingOn is WaitForEndOfFrame) && IsReady(coroutine))
				{
					Advance(coroutine);
				}
			}
		}

		/// <summary>After LateUpdate: coroutines waiting on WaitForEndOfFrame.</summary>
		public static void ResumeAtEndOfFrame()
		{
			foreach (Coroutine coroutine in s_running.ToArray())
			{
				if (!coroutine.m_done && coroutine.m_waitingOn is WaitForEndOfFrame)
				{
					Advance(coroutine);
				}
			}
			s_running.RemoveAll(c => c.m_done);
		}

		private static bool IsReady(Coroutine coroutine)
		{
			if (Time.frameCount <= coroutine.m_yieldFrame)
			{
				return false;
			}
			switch (coroutine.m_waitingOn)
			{
				case WaitForSeconds _:
					return Time.s_time >= coroutine.m_resumeAt;
				case WaitForSecondsRealtime _:
					return Time.s_unscaledTime >= coroutine.m_resumeAt;
				case WaitUntil until:
					try
					{
						return until.m_predicate();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						Stop(coroutine);
						return false;
					}
				case AsyncOperation operation:
					return operation.isDone;
				case Coroutine _:
					return false;
				default:
					return true;
			}
		}

		/// <summary>Runs the coroutine to its next yield: a nested IEnumerator runs at once, a finished one
		/// hands back to its parent at once, and the last one finishing ends the coroutine.</summary>
		private static void Advance(Coroutine coroutine)
		{
			while (!coroutine.m_done)
			{
				IEnumerator top = coroutine.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop(coroutine);
					return;
				}
				if (coroutine.m_done)
				{
					return;
				}
				if (!moved)
				{
					coroutine.m_stack.Pop();
					if (coroutine.m_stack.Count == 0)
					{
						Finish(coroutine);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					coroutine.m_stack.Push(nested);
					continue;
				}
				Wait(coroutine, yielded);
				return;
			}
		}

		private static void Wait(Coroutine coroutine, object yielded)
		{
			coroutine.m_waitingOn = yielded;
			coroutine.m_yieldFrame = Time.frameCount;
			switch (yielded)
			{
				case WaitForSeconds seconds:
					coroutine.m_resumeAt = Time.s_time + seconds.m_seconds;
					break;
				case WaitForSecondsRealtime realtime:
					coroutine.m_resumeAt = Time.s_unscaledTime + realtime.m_seconds;
					break;
				case Coroutine other:
					if (other.m_done)
					{
						coroutine.m_waitingOn = null;
					}
					else
					{
						other.m_waiters.Add(coroutine);
					}
					break;
			}
		}

		private static void Finish(Coroutine coroutine)
		{
			Stop(coroutine);
			foreach (Coroutine waiter in coroutine.m_waiters)
			{
				if (!waiter.m_done && waiter.m_waitingOn == coroutine)
				{
					Advance(waiter);
				}
			}
		}
	}
}
