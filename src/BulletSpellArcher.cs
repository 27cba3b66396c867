using UnityEngine;

/// <summary>
/// The archer's (and the ice magician's) stunning shot: it homes in on Target like BulletTarget,
/// then deals its Damage and stuns the enemy for StunTime.
/// </summary>
public class BulletSpellArcher : BulletBase
{
	public float Speed = 3f;

	[HideInInspector]
	public float StunTime;

	/// <summary>
	/// Passed on to EnemyView.Stun: whether repeated stuns get shorter.
	/// </summary>
	[HideInInspector]
	public bool StunProtection = true;

	private void Update()
	{
		// A destroyed or missing target removes the shot without effect.
		if (Target == null)
		{
			Destroy(gameObject);
			return;
		}

		Vector3 direction = Target.transform.position - transform.position;
		float distance = direction.magnitude;
		direction.Normalize();
		// Subtracting pi/2 points the sprite's up axis along the direction; 57.29578 converts
		// radians to degrees.
		float angle = Mathf.Atan2(direction.y, direction.x) - 1.57079637f;
		transform.localRotation = Quaternion.Euler(0f, 0f, angle * 57.29578f);

		float step = Speed * Time.deltaTime;
		if (step < distance && Target.transform.position.y >= transform.position.y)
		{
			transform.position += direction * step;
			return;
		}

		if (Damage > 0)
		{
			Target.DoDamage(Damage, HitType.FightNormal);
		}

		EnemyView enemy = Target as EnemyView;
		if (enemy != null && StunTime > 0f)
		{
			enemy.Stun(StunTime, StunProtection);
		}

		Destroy(gameObject);
	}
}
