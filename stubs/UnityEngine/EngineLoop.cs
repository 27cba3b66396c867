// Stand-in for the Unity player loop: the start program (stubs/UnityPlayer) and the tests run frames with it.
// One Step is one frame: Time, pending Start calls, FixedUpdate, Update, coroutines, Invoke, LateUpdate,
// end-of-frame coroutines, scene loads, then the objects destroyed during the frame go.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float DefaultDeltaTime = 1f / 60f;

		/// <summary>Builds a scene's objects when it loads, by scene name (set by the start program or the tests).
		/// Awake and OnEnable of the objects built run once all of them exist, as when the engine loads a scene.</summary>
		public static readonly Dictionary<string, Action> SceneContents = new Dictionary<string, Action>();

		/// <summary>Every frame, after the FixedUpdate messages.</summary>
		public static event Action FixedUpdated;

		/// <summary>Every frame, after Update messages and coroutine resumption, before LateUpdate.</summary>
		public static event Action Updated;

		/// <summary>Raised by Reset, for stand-ins to clear their static state.</summary>
		public static event Action Resetting;

		/// <summary>Application.Quit ran (after OnApplicationQuit); the Run functions stop.</summary>
		public static bool HasQuit { get; internal set; }

		internal sealed class Invocation
		{
			public readonly MonoBehaviour Target;
			public readonly MethodInfo Method;
			public readonly double Due;

			public Invocation(MonoBehaviour target, MethodInfo method, double due)
			{
				Target = target;
				Method = method;
				Due = due;
			}
		}

		/// <summary>Every MonoBehaviour not yet destroyed, in creation order (destroyed ones are purged each frame).</summary>
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		internal static readonly List<(Object obj, double time)> s_delayedDestroys = new List<(Object obj, double time)>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();

		/// <summary>One frame.</summary>
		public static void Step(float deltaTime = DefaultDeltaTime)
		{
			Time.Advance(deltaTime);
			RunPendingStarts();
			Send(table => table.FixedUpdate);
			FixedUpdated?.Invoke();
			Send(table => table.Update);
			CoroutineRunner.ResumeAfterUpdate();
			RunInvokes();
			Updated?.Invoke();
			Send(table => table.LateUpdate);
			CoroutineRunner.ResumeAtEndOfFrame();
			SceneManager.ProcessPending();
			DestroyPending();
			GameObject.s_all.RemoveAll(go => go.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		public static void RunFrames(int count, float deltaTime = DefaultDeltaTime)
		{
			for (int i = 0; i < count && !HasQuit; i++)
			{
				Step(deltaTime);
			}
		}

		/// <summary>Runs frames until the condition holds (checked before each frame); false if it never did.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 100000, float deltaTime = DefaultDeltaTime)
		{
			for (int i = 0; i < maxFrames && !HasQuit; i++)
			{
				if (condition())
				{
					return true;
				}
				Step(deltaTime);
			}
			return condition();
		}

		/// <summary>Runs frames until that much unscaled time has passed.</summary>
		public static void RunSeconds(float seconds, float deltaTime = DefaultDeltaTime)
		{
			RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);
		}

		/// <summary>A fresh engine: every GameObject gone (no messages), coroutines and invokes dropped, no scene
		/// loaded, Time at 0 with timeScale 1, PlayerPrefs empty in memory (its file untouched), HasQuit false.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_all)
			{
				go.DestroySilently();
			}
			GameObject.s_all.Clear();
			s_behaviours.Clear();
			s_startQueue.Clear();
			s_destroyQueue.Clear();
			s_delayedDestroys.Clear();
			s_invokes.Clear();
			CoroutineRunner.Clear();
			SceneManager.Reset();
			Time.Reset();
			PlayerPrefs.ClearInMemory();
			HasQuit = false;
			Resetting?.Invoke();
		}

		/// <summary>The build's scene list, in build order.</summary>
		public static void SetBuildScenes(params string[] names) => SceneManager.SetBuildScenes(names);

		/// <summary>Sends OnApplicationPause(paused) to the behaviours of active objects.</summary>
		public static void SetApplicationPaused(bool paused)
		{
			foreach (MonoBehaviour behaviour in ActiveBehaviours())
			{
				MessageTable.Call(behaviour, behaviour.Messages.OnApplicationPause, paused);
			}
		}

		/// <summary>Application.Quit: OnApplicationQuit to the behaviours of active objects, PlayerPrefs saved.</summary>
		internal static void Quit()
		{
			if (HasQuit)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in ActiveBehaviours())
			{
				MessageTable.Call(behaviour, behaviour.Messages.OnApplicationQuit);
			}
			PlayerPrefs.Save();
			HasQuit = true;
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			return s_behaviours.FindAll(b => !b.m_destroyed && b.m_awoken && b.m_gameObject.activeInHierarchy);
		}

		private static void RunPendingStarts()
		{
			// Start calls can add behaviours whose Start then runs in the same pass.
			while (s_startQueue.Count > 0)
			{
				MonoBehaviour[] queued = s_startQueue.ToArray();
				s_startQueue.Clear();
				foreach (MonoBehaviour behaviour in queued)
				{
					behaviour.RunStart();
				}
			}
		}

		/// <summary>A per-frame message to every started behaviour that is enabled and active.</summary>
		private static void Send(Func<MessageTable, MethodInfo> message)
		{
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (behaviour.m_live && behaviour.m_started && !behaviour.m_destroyed)
				{
					MethodInfo method = message(behaviour.Messages);
					if (method != null)
					{
						MessageTable.Call(behaviour, method);
					}
				}
			}
		}

		private static void RunInvokes()
		{
			foreach (Invocation invocation in s_invokes.ToArray())
			{
				// Not yet due, or cancelled by a call made earlier in this pass.
				if (invocation.Due > Time.s_time || !s_invokes.Remove(invocation))
				{
					continue;
				}
				if (invocation.Target != null)
				{
					MessageTable.Call(invocation.Target, invocation.Method);
				}
			}
		}

		/// <summary>Objects whose Destroy was called this frame, or whose delay is over, go now.</summary>
		private static void DestroyPending()
		{
			foreach ((Object obj, double time) delayed in s_delayedDestroys.FindAll(d => d.time <= Time.s_time))
			{
				s_delayedDestroys.Remove(delayed);
				Object.Destroy(delayed.obj);
			}
			while (s_destroyQueue.Count > 0)
			{
				Object[] queued = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object obj in queued)
				{
					Object.DestroyNow(obj);
				}
			}
		}
	}
}
