/*
 * Timed boost that heals the group on its assigned board case every PeriodicSec seconds. The first
 * heal comes one full period after Start, and the timer resets to a full period rather than
 * carrying over the remainder.
 */
using UnityEngine;

public class BoostSpellPeriodicHeal : BoostSpell
{
    public float PeriodicSec;

    [HideInInspector]
    public BoardCase CurrentCase;
    float m_periodicTimer;

    private void Start()
    {
        m_periodicTimer = PeriodicSec;
    }

    public override void InternalUpdate()
    {
        m_periodicTimer -= Time.deltaTime;

        if (m_periodicTimer <= 0)
        {
            m_periodicTimer = PeriodicSec;

            if (CurrentCase != null && CurrentCase.CurrentGroup != null)
            {
                CurrentCase.CurrentGroup.Heal(BoostValue);
            }
        }
    }
}
