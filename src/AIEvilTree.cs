/*
 * Runs the evil-tree enemy's attack as one coroutine with several timed phases. It spawns four
 * aimed bullets and brakes them as they spread apart. It then switches them to physics so they hop
 * toward the hero's position and marks that spot. Finally it drives them straight down. The
 * bullets list carries the same four bullets through every phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIEvilTree : BaseAI
{
    public AIAttackDefinition Attack;

    public AIEvilTree(EnemyView enemy) : base(enemy)
    {
        List<FieldData> datas = enemy.Informations.AIParams;
        Attack = datas[0].AttackDefinition;
        ListActions = datas[1].ListSequenceActions;
    }

    protected override IEnumerator Attack1()
    {
        List<Bullet> bullets = new List<Bullet>();
        for (int i = 0; i < 4; i++)
        {
            GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource);
            go.transform.position = m_enemy.transform.position;
            Bullet bullet = go.GetComponent<Bullet>();
            bullet.Damage = GetDamage(Attack.AttackValue);
            bullet.Speed = Attack.BulletSpeed;
            // The "+ 0" means each bullet aims at the case whose index equals the enemy's own
            // cell.
            bullet.Direction = (MainGameplay.Instance.Board.Cases[m_enemy.CurrentCell + 0].transform.position - go.transform.position).normalized;
            bullets.Add(bullet);
            bullet.GetComponent<ActorViewStandAlone>().SetState("Side");
            yield return new WaitForSeconds(0.2f);
        }

        float oldSpeed = 0;
        float newSpeed = 0.2f;
        // The loop runs until the horizontal gap between the first and fourth bullet reaches 2.35.
        // Each pass cuts every bullet's speed by 1.2 times how much the gap grew.
        while (Mathf.Abs(bullets[0].transform.position.x - bullets[3].transform.position.x) < 2.35f)
        {
            yield return new WaitForSeconds(0.001f);
            oldSpeed = newSpeed;
            newSpeed = Mathf.Min(Mathf.Abs(bullets[0].transform.position.x - bullets[3].transform.position.x), 2.35f);
            foreach (Bullet bullet in bullets)
            {
                // For example, on the first pass oldSpeed is 0.2; if the gap is 0.5, each speed
                // drops by (0.5 - 0.2) * 1.2 = 0.36. If the gap shrinks, the difference is
                // negative and the speed rises instead.
                bullet.Speed -= (newSpeed - oldSpeed) * 1.2f;
                bullet.Speed = Mathf.Clamp(bullet.Speed, 0, 100);
            }
        }


        // Waits in this method are multiples of 60/140 s, which is about 0.43 s; this one is about
        // 0.86 s.
        yield return new WaitForSeconds(60f / 140f * 2);

        HeroView hero = MainGameplay.Instance.GetHero(m_enemy.CurrentCell);
        // The hero's position is captured once, so all later aiming and marking use that snapshot
        // even if the hero moves.
        Vector3 target1 = hero.transform.position;
        foreach (Bullet bullet in bullets)
        {
            bullet.GetComponent<Rigidbody2D>().isKinematic = false;
            bullet.GetComponent<Rigidbody2D>().gravityScale = 1.5f;
            // Gravity is now on, and each bullet gets an upward kick of 5.4 and a sideways speed
            // of 1.5 to 2.5 toward the hero's x, so they arc at slightly different distances.
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2((Mathf.Sign(target1.x - bullet.transform.position.x)) * Random.Range(1.5f, 2.5f), 5.4f);
        }

        yield return new WaitForSeconds(60f / 140f * 1);
        foreach (Bullet bullet in bullets)
        {
            // One marker is made per bullet, so four markers stack at the same point at x of the
            // hero and y of -5.45.
            CreateTarget(new Vector3(target1.x, -5.45f, 0),ResourcesFight.TargetAnimation, 0.1f);
        }

        yield return new WaitForSeconds(60f / 140f * 2.9f);
        foreach (Bullet bullet in bullets)
        {
            bullet.GetComponent<ActorViewStandAlone>().SetState("Face");
            // After about 1.24 s more, each bullet is sent straight down at 27 units per second.
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5.4f * 5);
        }
    }

}
