/*
 * Fires straight up along +y for at most 3 seconds. It is destroyed on the first trigger it
 * enters. Only an EnemyView collider also gets the hit sound, an impact effect jittered by
 * OffsetHitEnemy and the damage.
 */
using UnityEngine;

public class BulletCollision : BulletBase
{
	public float Speed = 3f;
	public GameObject ImpactPrefab;

	[FMODUnity.EventRef]
	public string SoundHit;

	[HideInInspector]
	public Vector3 Offset;
	private readonly Vector3 direction = new Vector3(0, 1, 0);

	private void Awake()
	{
		Destroy(gameObject, 3f);
	}

	private void Update()
	{
		float delta = Speed * Time.deltaTime;
		transform.position += direction * delta;
		
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		var enemy = collider.GetComponent<EnemyView>();
		if (enemy != null)
		{
			SoundsManager.PlaySound(SoundHit);
			Instantiate(ImpactPrefab, transform.position + OffsetHitEnemy(), Quaternion.identity);
			enemy.DoDamage(Damage, HitType.FightNormal);
		}

		// Non-enemy colliders also consume the bullet.
		Destroy(gameObject);
	}
}
