/*
 * Flies toward a chosen board case, offset by TargetPostionOffset, and lands there once. On
 * landing it plays the end animation and one of two impact sounds, picked by isConeBullet. It then
 * damages every unit of the group on that case at that moment. SetDestination has to run before
 * the first Update, since both the movement target and the damaged case come from it.
 */
using UnityEngine;

public class BulletAreaCase : BulletBase
{
    public float Speed = 10f;

    public SpriteAnimation AliveAnim;
    public SpriteAnimation AnimOnEnd;

    [HideInInspector]
    public bool ForceDamage;

    Vector3 m_destination;
    BoardCase m_destinationCase;

    public Vector3 TargetPostionOffset;

    public bool isConeBullet = false;

    void Update()
    {
        Vector3 dir = m_destination - transform.position;
        float dist = dir.magnitude;
        dir.Normalize();
        float delta = Speed * Time.deltaTime;
        // Example: at Speed 10 and a 0.016 s frame the step is 0.16, so with 0.1 left the bullet
        // snaps onto m_destination.
        if (delta >= dist)
        {
            if (AnimOnEnd != null)
            {
                AnimOnEnd.IsPlaying = true;
                // AliveAnim is optional here; it is stopped only if assigned.
                if (AliveAnim != null)
                {
                    AliveAnim.IsPlaying = false;
                }
            }
            else
            {
                GetComponent<SpriteAnimation>().IsPlaying = true;
            }

            if (!isConeBullet)
            {
                SoundsManager.PlaySound("event:/SFX/Enemy/gobCanon/SFX_GobelinCannon_attack_hit_01");
            }
            else
            {
                SoundsManager.PlaySound("event:/SFX/Enemy/bossIceQueen/SFX_BossSnowQueen_attack_02_01");
            }

            transform.position = m_destination;

            ApplyDamage();

            // Disabled after the damage so the arrival branch never runs twice.
            enabled = false;
        }
        else
        {
            transform.position += dir * delta;
        }
    }

    private void ApplyDamage()
    {
        // An empty case at landing time means nothing is damaged.
        if (m_destinationCase.CurrentGroup == null)
        {
            return;
        }

        var players = m_destinationCase.CurrentGroup.Units;
        foreach (var player in players)
        {
            if (ForceDamage)
            {
                player.ForceDamage(Damage, HitType.Event);
            }
            else
            {
                player.Hit(Damage, HitType.FightNormal, true);
            }
        }
    }

    public void SetDestination(BoardCase destinationCase)
    {
        // A null case is ignored, so any earlier destination stays in place.
        if (destinationCase == null) { return; }

        m_destinationCase = destinationCase;
        m_destination = m_destinationCase.transform.position + TargetPostionOffset;
    }
}
