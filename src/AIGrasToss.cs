/*
 * Gratoss AI whose case attack throws a bullet along a three-point path: from the enemy, through
 * the chosen case, to just below case 3. Target markers show the outgoing line and, past 30% of
 * the path, the return line. If the bullet still exists after about 1.5 s, it is tweened back to
 * the enemy under a brief slow motion and caught, ending in Idle. If the bullet is destroyed
 * first, the enemy just returns to Idle.
 */
using System.Collections;
using UnityEngine;

public class AIGrasToss : BaseAI
{
    public AIAttackDefinition Attack;

    public AIGrasToss(EnemyView enemy) : base(enemy)
    {
        var fieldsAI = enemy.Informations.AIParams;
        Attack = fieldsAI[0].AttackDefinition;

        ListActions = fieldsAI[1].ListSequenceActions;
    }

    protected override IEnumerator AttackCase(int index)
    {
        m_enemy.PlayAction("Throw", false);
        m_enemy.SetState("Disarmed");
        MainGameplay.Instance.StartCoroutine(TargetLines(index, true));

        yield return new WaitForSeconds(0.56f);

        BulletFollowPath bullet = ResourcesManager.Instance.Instantiate<BulletFollowPath>(
                    ResourcesCollection.Fight, ResourcesFight.GratossBullet);

        bullet.Speed = Attack.BulletSpeed;
        bullet.Damage = GetDamage(Attack.AttackValue);
        bullet.transform.position = m_enemy.transform.position;
        // Keeping the bullet alive at the path end and on hits is what lets it be recalled below.
        bullet.DestroyAtEnd = false;
        bullet.DestroyedOnHit = false;

        BaseAI.AddGameplayGameObject(bullet.gameObject);

        // End point is half a unit below case 3.
        Vector3[] path = new Vector3[3];
        path[0] = m_enemy.transform.position;
        path[1] = MainGameplay.Instance.Board.Cases[index].transform.position;
        path[2] = MainGameplay.Instance.Board.Cases[3].transform.position + new Vector3(0, -0.5f, 0);
        bullet.Path = path;

        bool hasThrowAfter = false;

        // Polls up to 30 times every 0.05 s, about 1.5 s of game time, leaving early once the
        // bullet is destroyed.
        for (int i = 0; i < 30; i++)
        {
            if (bullet == null)
                break;

            // The flag makes the return markers fire once only.
            if (!hasThrowAfter && bullet.GetCurrentPercent() > 0.3f)
            {
                // Marks the return line: with index 4 and bottom-up order, cases 3, 4 then 5.
                MainGameplay.Instance.StartCoroutine(TargetLines(4, false));
                hasThrowAfter = true;
            }

            yield return new WaitForSeconds(0.05f);
        }

        if (bullet != null)
        {
            // Turning off the bullet component leaves the tween alone to bring it back.
            bullet.enabled = false;
            LeanTween.move(bullet.gameObject, m_enemy.transform.position, 0.2f);
            // WaitForSeconds uses scaled time, so 0.03 s at scale 0.1 lasts about 0.3 s of real
            // time.
            MainGameplay.Instance.StartCoroutine(SlowMotion(0.1f, 0.03f));

            yield return new WaitForSeconds(0.2f);
            m_enemy.SetState("Idle");
            m_enemy.PlayAction("Catch", false);
            // Checked again because the bullet can be destroyed during the 0.2 s wait.
            if (bullet != null)
                Object.Destroy(bullet.gameObject);
        }
        else
        {
            m_enemy.SetState("Idle");
        }
    }

    IEnumerator TargetLines(int index, bool topToBottom)
    {
        // Marks index+delta, index, then index−delta; with index 1 going top to bottom that is
        // cases 2, 1, 0, so both neighbours must exist in Cases.
        int delta = topToBottom ? 1 : -1;

        CreateTarget(MainGameplay.Instance.Board.Cases[index + delta].transform.position,
                        ResourcesFight.TargetAnimation);

        yield return new WaitForSeconds(0.2f);
        CreateTarget(MainGameplay.Instance.Board.Cases[index].transform.position,
                        ResourcesFight.TargetAnimation);

        yield return new WaitForSeconds(0.2f);
        delta = topToBottom ? -1 : 1;
        CreateTarget(MainGameplay.Instance.Board.Cases[index + delta].transform.position,
                        ResourcesFight.TargetAnimation);
    }

    IEnumerator SlowMotion(float timeScale, float duration)
    {
        Time.timeScale = timeScale;

        yield return new WaitForSeconds(duration);

        // Resets to 1 rather than to any earlier scale.
        Time.timeScale = 1;
    }
}
