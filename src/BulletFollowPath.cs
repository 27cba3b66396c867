using System;
using UnityEngine;

/// <summary>
/// Travels along Path at Speed and hurts the group on each case it enters. It is removed on its
/// first hit when DestroyedOnHit, once it has covered Percent of the path when DestroyOnPercent,
/// at the end of the path when DestroyAtEnd, and after LifeTime in any case.
/// </summary>
public class BulletFollowPath : BulletBase
{
	public float Speed = 3f;
	public float LifeTime = 5f;

	public bool DestroyAtEnd = true;
	public bool DestroyedOnHit = true;
	public bool DestroyOnPercent;
	public float Percent = 1f;

	/// <summary>
	/// Runs once when the bullet is destroyed, whatever ended it.
	/// </summary>
	[HideInInspector]
	public Action DoOnPercentOrDestroy;

	/// <summary>
	/// World points the bullet goes through in order; it starts on the first one.
	/// </summary>
	[HideInInspector]
	public Vector3[] Path;

	private float m_distance;
	private BoardCase m_lastCase;

	private void Start()
	{
		Destroy(gameObject, LifeTime);
	}

	private void Update()
	{
		if (Path == null || Path.Length == 0)
		{
			return;
		}

		m_distance += Speed * Time.deltaTime;
		transform.position = GetPositionAt(m_distance);

		HitCase();

		if (DestroyOnPercent && GetCurrentPercent() >= Percent)
		{
			Destroy(gameObject);
		}
		else if (DestroyAtEnd && GetCurrentPercent() >= 1f)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Share of the path covered so far, from 0 to 1.
	/// </summary>
	public float GetCurrentPercent()
	{
		float length = GetLength();
		if (length <= 0f)
		{
			return 1f;
		}
		return Mathf.Clamp01(m_distance / length);
	}

	/// <summary>
	/// Each case is checked once, when the bullet enters it. A dodging group lets it through; a
	/// shield on the case takes the damage instead of the group.
	/// </summary>
	private void HitCase()
	{
		BoardCase boardCase = MainGameplay.Instance.Board.GetNearestCase(transform.position);
		if (boardCase == null || boardCase == m_lastCase)
		{
			return;
		}
		m_lastCase = boardCase;

		if (boardCase.CurrentGroup == null || boardCase.CurrentGroup.CanAvoidAttack)
		{
			return;
		}

		if (boardCase.CanDamage(Damage))
		{
			boardCase.DoDamage(Damage);
		}

		if (DestroyedOnHit)
		{
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (DoOnPercentOrDestroy != null)
		{
			DoOnPercentOrDestroy();
			DoOnPercentOrDestroy = null;
		}
	}

	private float GetLength()
	{
		float length = 0f;
		for (int i = 1; i < Path.Length; i++)
		{
			length += (Path[i] - Path[i - 1]).magnitude;
		}
		return length;
	}

	/// <summary>
	/// The point that far along the path; past its end, the last point.
	/// </summary>
	private Vector3 GetPositionAt(float distance)
	{
		for (int i = 1; i < Path.Length; i++)
		{
			Vector3 segment = Path[i] - Path[i - 1];
			float segmentLength = segment.magnitude;
			if (distance <= segmentLength && segmentLength > 0f)
			{
				return Path[i - 1] + segment * (distance / segmentLength);
			}
			distance -= segmentLength;
		}
		return Path[Path.Length - 1];
	}
}
