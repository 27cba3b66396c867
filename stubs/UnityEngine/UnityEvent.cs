// Stand-in for the Unity engine (UnityEngine.Events: UnityAction, UnityEvent and their generic forms): a
// list of listeners called in the order they were added. Listeners added at run time are not copied by
// Instantiate, as in the engine.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal Delegate m_calls;

		public void RemoveAllListeners()
		{
			m_calls = null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => m_calls = Delegate.Combine(m_calls, call);

		public void Invoke() => ((UnityAction)m_calls)?.Invoke();
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => m_calls = Delegate.Combine(m_calls, call);

		public void Invoke(T0 arg0) => ((UnityAction<T0>)m_calls)?.Invoke(arg0);
	}
}
