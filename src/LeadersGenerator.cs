/*
 * Turns LeaderData into leader stats. The Variation budget is split in half between life and
 * attack, and each half is divided by its cost and rounded. When LifeCost exceeds DamageCost, life
 * rounds down and attack rounds up; otherwise life rounds up and attack rounds down.
 * GenerateLeader builds a level 1 instance from these values, GetLeaderAttack and GetLeaderLife
 * compute the same values on their own, and GiveLevelLeader adds the same increments at each
 * level-up.
 */
using UnityEngine;

public class LeadersGenerator
{
    public LeadersGenerator()
    {
    }

    public LeaderInstance GenerateLeader(LeaderData data)
    {
        LeaderInstance instance = new LeaderInstance();

        int life_min = data.LifeMin;
        int dmg_min = data.DamageMin;

        float variation = data.Variation;
        float life_cost = data.LifeCost;
        float dmg_cost = data.DamageCost;

        // Example: Variation 10, LifeCost 2 and DamageCost 3 give 5 / 2 = 2.5 and 5 / 3 ≈ 1.67.
        // LifeCost is not the higher cost, so life becomes 3 and attack 1.
        float life_variation = variation * 0.5f;
        float vie_final = life_variation / life_cost;
        float att_variation = (variation - life_variation);
        float att_final = att_variation / dmg_cost;

        // Equal costs take the else branch: life rounds up and attack rounds down.
        if (life_cost > dmg_cost)
        {
            vie_final = Mathf.FloorToInt(vie_final);
            att_final = Mathf.CeilToInt(att_final);
        }
        else
        {
            vie_final = Mathf.CeilToInt(vie_final);
            att_final = Mathf.FloorToInt(att_final);
        }

        // Minimum stat, plus the rounded share, plus the fixed variation bonus. With the example
        // above, LifeMin 20 and VariationLifeMin 2, LifeMax is 25.
        instance.LifeMax = (int)(life_min + vie_final + data.VariationLifeMin);
        instance.Attack = (int)(dmg_min + att_final + data.VariationDamageMin);

        // A new leader starts at full life.
        instance.Life = instance.LifeMax;
        instance.HeroClass = data.Class;
        instance.LeaderCapacity = data.LeaderCapacity;
        instance.LeaderType = data.LeaderType;
        instance.Level = 1;
        instance.XP = 0;
        instance.Name = TranslationBase.Instance.GetTranslationFor("LEADER_" + instance.LeaderType);

        return instance;
    }

    public static int GetLeaderAttack(LeaderData data)
    {
        int min = data.DamageMin;

        float variation = data.Variation;
        float cost_life = data.LifeCost;
        float cost_damage = data.DamageCost;

        float life_variation = variation * 0.5f;
        float att_variation = (variation - life_variation);
        float att_final = att_variation / cost_damage;

        if (cost_life > cost_damage)
        {
            att_final = Mathf.CeilToInt(att_final);
        }
        else
        {
            att_final = Mathf.FloorToInt(att_final);
        }

        return (int)(min + att_final + data.VariationDamageMin);
    }

    public static int GetLeaderLife(LeaderData data)
    {
        int min = data.LifeMin;

        float variation = data.Variation;
        float cost_life = data.LifeCost;
        float cost_damage = data.DamageCost;

        float life_variation = variation * 0.5f;
        float vie_final = life_variation / cost_life;

        if (cost_life > cost_damage)
        {
            vie_final = Mathf.FloorToInt(vie_final);
        }
        else
        {
            vie_final = Mathf.CeilToInt(vie_final);
        }

        return (int)(min + vie_final + data.VariationLifeMin);
    }

    /// <summary>
    /// The level-up gain is the rounded share plus the fixed bonus, without LifeMin or DamageMin.
    /// Level is raised first, and Life is left unchanged.
    /// </summary>
    public void GiveLevelLeader(LeaderInstance leader)
    {
        leader.Level += 1;
        LeaderData data = LeaderInformations.Instance.GetLeaderFromType(leader.LeaderType);

        float variation = data.Variation;
        float cost_life = data.LifeCost;
        float cost_damage = data.DamageCost;

        float life_variation = variation * 0.5f;
        float vie_final = life_variation / cost_life;
        float att_variation = (variation - life_variation);
        float att_final = att_variation / cost_damage;

        if (cost_life > cost_damage)
        {
            vie_final = Mathf.FloorToInt(vie_final);
            att_final = Mathf.CeilToInt(att_final);
        }
        else
        {
            vie_final = Mathf.CeilToInt(vie_final);
            att_final = Mathf.FloorToInt(att_final);
        }

        leader.LifeMax += vie_final + data.VariationLifeMin;
        leader.Attack += att_final + data.VariationDamageMin;
    }
}
