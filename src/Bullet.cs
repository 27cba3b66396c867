/*
 * Moves a damaging projectile in a straight line each frame and removes it after LifeTime seconds.
 * It also removes it as soon as the nearest board case reports it cannot take Damage. On a trigger
 * hit, a living hero whose group cannot dodge takes the damage and gets an explosion effect, then
 * the bullet is destroyed. Any non-hero collider just destroys it.
 */
using UnityEngine;

public class Bullet : BulletBase, IPooledObject
{
	public float Speed = 3f;
	public float LifeTime = 3f;

    [HideInInspector]
	public Vector3 Direction;

    private bool m_destroyed = false;

    private BoardCase m_currentBoardCase;

    private void Start()
	{
		Destroy(gameObject, LifeTime);
	}

	private void Update()
	{
        float delta = Speed * Time.deltaTime;
        transform.position += Direction * delta;

        // Cached each frame so that OnTriggerEnter2D can pass the latest case to DoActionOnHit.
        m_currentBoardCase = MainGameplay.Instance.Board.GetNearestCase(transform.position);
        if (m_currentBoardCase != null && !m_currentBoardCase.CanDamage(Damage))
        {
            Destroy(gameObject);
            return;
        }
    }

    public void SetSpeed(float newSpeed)
    {
        Speed = newSpeed;
    }

	public void OnTriggerEnter2D(Collider2D collider)
	{
        // Destroy is deferred, so more triggers can arrive in the same frame; this flag stops a
        // second hit.
        if (m_destroyed) { return; }

        var hero = collider.GetComponent<HeroView>();
        if (hero == null)
        {
            Destroy(gameObject);
            m_destroyed = true;

            return;
        }

        // Dead heroes and dodging groups let the bullet pass through untouched, without destroying
        // it.
        if (hero.Life == 0) { return; }

        if (hero.GetGroup() != null && hero.GetGroup().CanAvoidAttack) { return; }

        GameObject explosion = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.ExplosionBullet);
        // Gives a random jitter of at most 0.05 units around the hit unit.
        var randomCircle = Random.insideUnitCircle * 0.05f;
        explosion.transform.position = collider.transform.position + new Vector3(randomCircle.x, randomCircle.y);

        collider.GetComponent<UnitView>().DoDamage(Damage, HitType.FightNormal);
        
        DoActionOnHit(m_currentBoardCase);

        Destroy(gameObject);

        m_destroyed = true;
    }

    /// <summary>
    /// Hook for subclasses, called after damage with the case found in the last Update.
    /// </summary>
    protected virtual void DoActionOnHit(BoardCase boardCase) { }

    public void ResetPooledObject()
    {
        Debug.LogError("TODO RESET on " + name);
    }
}
