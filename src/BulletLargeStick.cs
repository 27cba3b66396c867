using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A long projectile that sweeps a whole line of the board in Direction: it hurts the group of
/// every case it crosses, once per case, and keeps going until LifeTime ends.
/// </summary>
public class BulletLargeStick : BulletBase
{
	public float Speed = 3f;
	public float LifeTime = 3f;

	/// <summary>
	/// The shadow drawn under the stick; callers turn it with the sprite.
	/// </summary>
	public SpriteRenderer Shadow;

	[HideInInspector]
	public Vector3 Direction;

	private List<BoardCase> m_casesHit = new List<BoardCase>();

	private void Start()
	{
		Destroy(gameObject, LifeTime);
	}

	private void Update()
	{
		transform.position += Direction * (Speed * Time.deltaTime);

		BoardCase boardCase = MainGameplay.Instance.Board.GetNearestCase(transform.position);
		if (boardCase == null || m_casesHit.Contains(boardCase))
		{
			return;
		}
		m_casesHit.Add(boardCase);

		// A dodging group lets the stick through; a shield on the case takes the hit instead.
		if (boardCase.CurrentGroup != null && !boardCase.CurrentGroup.CanAvoidAttack && boardCase.CanDamage(Damage))
		{
			boardCase.DoDamage(Damage);
		}
	}
}
