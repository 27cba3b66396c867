// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): the base of the game's scripts. Tracks the
// Awake/OnEnable/Start/OnDisable/OnDestroy life cycle that EngineLoop drives, and hosts coroutines and
// Invoke calls by method name.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		/// <summary>OnEnable was sent and OnDisable not yet: enabled and active in the hierarchy.</summary>
		internal bool m_live;
		internal bool m_started;
		internal bool m_startQueued;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		private MessageTable m_messages;

		internal MessageTable Messages => m_messages ??= MessageTable.For(GetType());

		// ---- coroutines ----

		/// <summary>Runs the routine up to its first yield now; the frame loop resumes it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			m_coroutines.Add(coroutine);
			CoroutineRunner.Start(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_owner == this)
			{
				CoroutineRunner.Stop(routine);
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in m_coroutines.ToArray())
			{
				if (coroutine.m_routine == routine)
				{
					CoroutineRunner.Stop(coroutine);
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in m_coroutines.ToArray())
			{
				CoroutineRunner.Stop(coroutine);
			}
		}

		// ---- Invoke ----

		/// <summary>Calls the named method (any visibility, no parameters) after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			MethodInfo method = MessageTable.Find(GetType(), methodName, System.Type.EmptyTypes);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			EngineLoop.s_invokes.Add(new EngineLoop.Invocation(this, method, Time.s_time + time));
		}

		public void CancelInvoke() => EngineLoop.s_invokes.RemoveAll(i => i.Target == this);

		// ---- life cycle (driven by GameObject and EngineLoop) ----

		/// <summary>The GameObject became active in the hierarchy: Awake the first time, then OnEnable if enabled.</summary>
		internal void OnBecameActive()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				MessageTable.Call(this, Messages.Awake);
				if (m_destroyed || !m_gameObject.activeInHierarchy)
				{
					return;
				}
			}
			if (enabled && !m_live)
			{
				GoLive();
			}
		}

		/// <summary>The GameObject became inactive: OnDisable, and its coroutines stop.</summary>
		internal void OnBecameInactive()
		{
			SendDisableIfLive();
			StopAllCoroutines();
		}

		internal override void OnEnabledChanged()
		{
			if (!m_awoken || m_destroyed || !m_gameObject.activeInHierarchy)
			{
				return;
			}
			if (enabled)
			{
				GoLive();
			}
			else
			{
				SendDisableIfLive();
			}
		}

		private void GoLive()
		{
			m_live = true;
			MessageTable.Call(this, Messages.OnEnable);
			if (!m_started && !m_startQueued && m_live)
			{
				m_startQueued = true;
				EngineLoop.s_startQueue.Add(this);
			}
		}

		internal void SendDisableIfLive()
		{
			if (m_live)
			{
				m_live = false;
				MessageTable.Call(this, Messages.OnDisable);
			}
		}

		internal void SendDestroyIfAwoken()
		{
			if (m_awoken && !m_destroyed)
			{
				MessageTable.Call(this, Messages.OnDestroy);
			}
		}

		/// <summary>Start (or the coroutine an IEnumerator Start returns), if still enabled and active.</summary>
		internal void RunStart()
		{
			m_startQueued = false;
			if (m_started || !m_live || m_destroyed)
			{
				return;
			}
			m_started = true;
			if (MessageTable.Call(this, Messages.Start) is IEnumerator routine)
			{
				StartCoroutine(routine);
			}
		}

		internal override void MarkDestroyed()
		{
			base.MarkDestroyed();
			m_live = false;
			StopAllCoroutines();
			CancelInvoke();
		}
	}
}
