/*
 * Base for timed boosts: each frame it counts BoostDuration down, runs the subclass InternalUpdate
 * hook, then destroys the object once the time has run out.
 */
using UnityEngine;

public class BoostSpell : MonoBehaviour
{
    public float BoostValue;
    public float BoostDuration = 10f;
    public BoostType Type;

    public enum BoostType
    {
        AttackSpeed,
        HealPeriodic,
        ManaRegen,
        DamageModifier,
        None
    }

    public void Update()
    {
        BoostDuration -= Time.deltaTime;

        // Runs even on the frame the boost expires, before Destroy.
        InternalUpdate();

        if (BoostDuration <= 0)
        {
            Destroy(gameObject);
        }
    }

    public virtual void InternalUpdate()
    {

    }

    public bool IsType(BoostType type)
    {
        return (Type == type);
    }
}
