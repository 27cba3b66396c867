// Stand-in for LeanTween (global namespace, LTDescr): one tween and its fluent settings. LeanTween advances it once a
// frame; it waits out its delay, reads its start value, follows its easing curve to the end value, runs its ping-pong
// legs, and then reports that it is done so that LeanTween calls its completion.
using System;
using UnityEngine;

public class LTDescr
{
	/// <summary>Float steps may add up to a hair under the time; that much short still counts as arrived.</summary>
	private const double FinishTolerance = 1e-6;

	private readonly float m_time;
	private Action m_start;
	private Action<float> m_apply;

	private float m_delay;
	private double m_passed;
	private int m_direction = 1;
	private bool m_pingPong;
	private int m_legsLeft;
	private bool m_started;
	private bool m_finished;
	private Func<float, float> m_ease = Linear;
	private AnimationCurve m_curve;

	internal LTDescr(GameObject target, float time)
	{
		Target = target;
		HasTarget = target != null;
		m_time = time;
	}

	/// <summary>The object the tween works on; null for a delayed call, which has none.</summary>
	internal GameObject Target { get; }

	internal bool HasTarget { get; }

	/// <summary>Seconds each leg takes.</summary>
	internal float Duration => m_time;

	internal Action OnComplete { get; private set; }

	internal bool IgnoreTimeScale { get; private set; }

	/// <summary>Whether colour and alpha tweens also reach the object's children (LeanTween's default).</summary>
	internal bool Recursive { get; private set; } = true;

	/// <summary>Set once the tween has completed or was cancelled; LeanTween then drops it.</summary>
	internal bool Removed { get; set; }

	/// <summary>start reads the from value when the tween starts; apply sets the value for an eased ratio.</summary>
	internal void Setup(Action start, Action<float> apply)
	{
		m_start = start;
		m_apply = apply;
	}

	public LTDescr setDelay(float delay)
	{
		m_delay = delay;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		OnComplete = onComplete;
		return this;
	}

	/// <summary>Runs on real time, so a time scale of 0 does not stop it.</summary>
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
	{
		IgnoreTimeScale = useUnScaledTime;
		return this;
	}

	public LTDescr setRecursive(bool useRecursion)
	{
		Recursive = useRecursion;
		return this;
	}

	/// <summary>To the end value and back, loops times (-1: forever); the tween completes back at its start value.</summary>
	public LTDescr setLoopPingPong(int loops)
	{
		m_pingPong = true;
		m_legsLeft = loops == -1 ? -1 : loops * 2;
		return this;
	}

	public LTDescr setLoopPingPong()
	{
		return setLoopPingPong(-1);
	}

	/// <summary>Applies the tween's value for the time passed so far, without waiting for the next frame.</summary>
	public LTDescr updateNow()
	{
		Advance(0f);
		return this;
	}

	/// <summary>The value follows the curve: at ratio r it is from + (to - from) * curve.Evaluate(r).</summary>
	public LTDescr setEase(AnimationCurve easeCurve)
	{
		m_curve = easeCurve;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		return easeType == LeanTweenType.easeInSine ? setEaseInSine() : setEaseInOutCubic();
	}

	public LTDescr setEaseInOutQuad() => SetEase(t => t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t);
	public LTDescr setEaseInCubic() => SetEase(t => t * t * t);
	public LTDescr setEaseOutCubic() => SetEase(t => (t - 1f) * (t - 1f) * (t - 1f) + 1f);
	public LTDescr setEaseInOutCubic() => SetEase(t => t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f);
	public LTDescr setEaseInSine() => SetEase(t => 1f - (float)Math.Cos(t * Math.PI / 2.0));
	public LTDescr setEaseOutSine() => SetEase(t => (float)Math.Sin(t * Math.PI / 2.0));
	public LTDescr setEaseInOutSine() => SetEase(t => -0.5f * ((float)Math.Cos(Math.PI * t) - 1f));
	public LTDescr setEaseInCirc() => SetEase(t => 1f - (float)Math.Sqrt(1f - t * t));
	public LTDescr setEaseOutCirc() => SetEase(t => (float)Math.Sqrt(1f - (t - 1f) * (t - 1f)));
	public LTDescr setEaseInBounce() => SetEase(t => 1f - OutBounce(1f - t));
	public LTDescr setEaseOutBounce() => SetEase(OutBounce);

	private LTDescr SetEase(Func<float, float> ease)
	{
		m_ease = ease;
		m_curve = null;
		return this;
	}

	private static float Linear(float t) => t;

	private static float OutBounce(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	/// <summary>
	/// Moves the tween on by dt seconds: first through its delay, then along its legs (time left over at the end of a
	/// ping-pong leg carries into the next). Each leg ends exactly on its end value. True once the tween is done.
	/// </summary>
	internal bool Advance(float dt)
	{
		if (m_finished)
			return true;
		if (m_delay > 0f)
		{
			m_delay -= dt;
			if (m_delay > 0f)
				return false;
			dt = -m_delay;
			m_delay = 0f;
		}
		if (!m_started)
		{
			m_started = true;
			m_start?.Invoke();
		}

		double step = dt;
		while (true)
		{
			m_passed += step * m_direction;
			double over = m_direction > 0 ? m_passed - m_time : -m_passed;
			if (over < -FinishTolerance)
			{
				Apply();
				return false;
			}

			m_passed = m_direction > 0 ? m_time : 0.0;
			Apply();
			if (!m_pingPong || --m_legsLeft == 0)
			{
				m_finished = true;
				return true;
			}
			m_direction = -m_direction;
			if (m_time <= 0f || over <= 0.0)
				return false;
			step = over;
		}
	}

	private void Apply()
	{
		float ratio = m_time > 0f ? (float)(m_passed / m_time) : (m_direction > 0 ? 1f : 0f);
		float eased;
		if (m_curve != null)
			eased = m_curve.Evaluate(ratio);
		else if (ratio <= 0f)
			eased = 0f;
		else if (ratio >= 1f)
			eased = 1f;
		else
			eased = m_ease(ratio);
		m_apply?.Invoke(eased);
	}
}
