/*
 * Implements a companion that circles its group's center and periodically fires homing projectiles
 * at the group's target. Initialize registers it with the group, places it at once, randomizes its
 * first shot delay and loads the projectile prefab. The companion destroys itself once its group
 * is gone.
 */
using UnityEngine;

public class OrbitingCompagnon : CompanionEntity
{
    public float Radius;

    public float AttackDelay = 1f;
    public ResourcesFight AttackResource;
    private GameObject m_projectilePrefab;

    // position
    private float m_currentPosition;

    // attack
    private float m_attackDelay;
    
    public override void Initialize(HeroGroupView group)
    {
        base.Initialize(group);
        Move();

		// Each delay is AttackDelay ± 0.25 s, so companions sharing a group don't fire in sync.
		m_attackDelay = AttackDelay + Random.Range(-0.25f, 0.25f);
        m_projectilePrefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, AttackResource);
    }

    public override void Update()
    {
        if (m_group == null)
        {
            Destroy(gameObject);
            return;
        }

        Move();
        AttackCooldown();
    }

    protected void Move()
    {
        if (m_group == null)
        {
            return;
        }

        var l_center = m_group.GetCenter();
        m_currentPosition += Speed * Time.deltaTime;
        // The angle grows by Speed radians per second. The position is the center plus (R·sin θ,
        // 0.1 + R·cos θ), so the circle sits 0.1 above the center.
        Renderer.transform.position = l_center + new Vector3(Radius * Mathf.Sin(Offset() + m_currentPosition), 0.1f + Radius * Mathf.Cos(Offset() + m_currentPosition), 0);
    }

    protected void AttackCooldown()
    {
        m_attackDelay -= Time.deltaTime;
        if (m_attackDelay < 0)
        {
            var l_target = m_group.GetTarget();
            
            // With no target the delay stays negative, so the shot fires on the first frame a
            // target exists.
            if (l_target == null)
            {
                return;
            }

            Attack(l_target);
			m_attackDelay = AttackDelay + Random.Range(-0.25f, 0.25f);
        }
    }

    protected void Attack(EnemyView target)
    {

        if (m_group == null)
        {
            return;
        }
        var l_unit = m_group.GetUnit(0);

        if (l_unit == null)
        {
            return;
        }

        // Damage is the first unit's damage times this multiplier, truncated to an integer: for
        // example, 12 × 0.5 = 6.
        var l_damage = (int)(l_unit.GetDamageValue() * Damage);

        GameObject l_proj = Instantiate(m_projectilePrefab);

        var l_bullet = l_proj.GetComponent<BulletTarget>();
        l_bullet.Damage = l_damage;
        l_bullet.Target = target;
        l_bullet.transform.position = Renderer.transform.position;
    }

    /// <summary>
    /// This spreads companions evenly around the circle: index 1 of 4 gives π/2.
    /// </summary>
    protected float Offset()
    {
        return 2 * Mathf.PI * CompanionIndex / m_group.CompanionCount;
    }
}
