using UnityEngine;

/// <summary>
/// A bubble shot: once initialized it flies straight on and bounces off the left and right edges
/// of the camera view, hurting the group of each case it enters with its own HitType. It is
/// removed after LifeTime.
/// </summary>
public class BounceBullet : BulletBase
{
	public float Speed = 1f;
	public float LifeTime = 5f;

	/// <summary>
	/// Travel direction, kept when Initialize is given none.
	/// </summary>
	public Vector3 Direction = Vector3.up;

	/// <summary>
	/// Damage tier; Initialize turns it into Damage with the world's stats.
	/// </summary>
	[HideInInspector]
	public AttackType Attack;

	[HideInInspector]
	public HitType HitType = HitType.FightNormal;

	private HeroGroupView m_ignoredGroup;
	private bool m_destroyOnHit;
	private bool m_moving;
	private BoardCase m_lastCase;

	/// <summary>
	/// ignoredGroup is a group the shot leaves alone (the one it bounced off), or null. direction
	/// is the way to fly in board steps, e.g. (1, 1); zero keeps Direction. With destroyOnHit the
	/// shot ends on its first hit, otherwise it goes on bouncing.
	/// </summary>
	public void Initialize(HeroGroupView ignoredGroup, Vector2Int direction, bool destroyOnHit)
	{
		m_ignoredGroup = ignoredGroup;
		m_destroyOnHit = destroyOnHit;
		if (direction.x != 0 || direction.y != 0)
		{
			Direction = new Vector3(direction.x, direction.y, 0f).normalized;
		}
		Damage = MainGameplay.Instance.Datas.GetStatValue(Attack);
		m_moving = true;
		Destroy(gameObject, LifeTime);
	}

	private void Update()
	{
		if (!m_moving)
		{
			return;
		}

		transform.position += Direction * (Speed * Time.deltaTime);

		// Bounces back inside the view from whichever side edge it crossed.
		CameraBehaviour view = CameraBehaviour.Instance;
		float left = view.transform.position.x - view.HalfWidth;
		float right = view.transform.position.x + view.HalfWidth;
		if ((transform.position.x < left && Direction.x < 0f) || (transform.position.x > right && Direction.x > 0f))
		{
			Direction = new Vector3(-Direction.x, Direction.y, Direction.z);
		}

		BoardCase boardCase = MainGameplay.Instance.Board.GetNearestCase(transform.position);
		if (boardCase == null || boardCase == m_lastCase)
		{
			return;
		}
		m_lastCase = boardCase;

		HeroGroupView group = boardCase.CurrentGroup;
		if (group == null || group == m_ignoredGroup || group.CanAvoidAttack)
		{
			return;
		}

		// A shield on the case takes the hit instead of the group.
		if (boardCase.CanDamage(Damage))
		{
			group.DispatchDamage(Damage, HitType);
		}

		if (m_destroyOnHit)
		{
			Destroy(gameObject);
		}
	}
}
