/*
 * Sweeps a blade projectile along Direction for at most 3 seconds. It also removes it early once
 * it moves upward past 1.2 units above the enemy position. Each hero it touches whose group cannot
 * dodge is hit, with a camera shake, a 0.6 s time stop and a slash effect. The bullet keeps
 * flying, so several heroes can be struck.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletAssassinAttack : BulletBase
{
    public float Speed = 10f;
    public Vector3 Direction;

    private List<HeroView> m_unitsHit;
    private float m_maxHeight;

    private void Awake()
    {
        Destroy(gameObject, 3f);

        m_unitsHit = new List<HeroView>();

        m_maxHeight = MainGameplay.Instance.GetPosition("EnemyPosition").y + 1.2f;
    }

    private void FixedUpdate()
    {
        float delta = Speed * Time.deltaTime;

        transform.position += delta * Direction;

        // Only upward movement is cut off by height; a downward path relies on the 3 s lifetime.
        if (transform.position.y > m_maxHeight && Direction.y > 0)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        HeroView hero = collider.GetComponent<HeroView>();

        if (hero == null || hero.GetGroup() == null || hero.GetGroup().CanAvoidAttack) { return; }

        BaseGameEvent.ShakeCameraLittle();
        TimeManager.Instance.StopTime(0.6f);

        GameObject slash = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.SlashSource);
        slash.transform.position = hero.transform.position + new Vector3(0, 0.05f, 0);
        // The high sorting order and IgnoreTimeScale keep the slash visible and animating during
        // the time stop.
        slash.GetComponentInChildren<SpriteRenderer>().sortingOrder = 8000;
        slash.GetComponentInChildren<SpriteAnimation>().IgnoreTimeScale = true;

        hero.Hit(Damage, HitType.FightNormal, true);

        m_unitsHit.Add(hero);
    }
}
