/*
 * Makes new HeroInformation objects, each built from a class's entry in HeroInformations, through
 * a single shared instance. A random unit takes a class chosen uniformly from the player's
 * composition. A leader takes its attack, life, name and data from a LeaderInstance. A plain unit
 * gets a randomly adjusted cost.
 */
using System;
using UnityEngine;

class HeroCreator
{
    private HeroCreator() { }
    public HeroInformation CreateUnit()
    {
        // The integer Random.Range excludes its upper bound, so every index into Classes can be
        // chosen.
        var classID = global::UnityEngine.Random.Range(0, PlayerGameplay.Instance.Composition.Classes.Length);
        var classType = PlayerGameplay.Instance.Composition.Classes[classID];
        return CreateUnit(classType);
    }

    internal HeroInformation CreateLeader(LeaderInstance leaderData)
    {
        var toReturn = GetByClass(leaderData.HeroClass);
        if (toReturn == null)
        {
            Debug.LogError("can't find class" + leaderData.HeroClass);
        }
        toReturn.LeaderData = leaderData;
        toReturn.Damage = leaderData.Attack;
        toReturn.LifeMax = leaderData.LifeMax;
        // A new leader starts at full life.
        toReturn.Life = toReturn.LifeMax;
        toReturn.MoveSpeed = 2;
        toReturn.Name = leaderData.Name;
        return toReturn;
    }

    internal HeroInformation CreateUnit(HeroClass classType)
    {
        var toReturn = GetByClass(classType);
        if (toReturn == null)
        {
            Debug.LogError("can't find class" + classType);
        }
        // The integer Random.Range gives -5 to 4, so a base cost of 3 can fall as low as -2; the
        // check below raises it back to 1.
        toReturn.Cost += UnityEngine.Random.Range(-5, 5);
        toReturn.MoveSpeed = 2;
        if (toReturn.Cost <= 0)
        {
            toReturn.Cost = 1;
        }
        return toReturn;
    }

    /// <summary>
    /// Each call builds a new HeroInformation from the table entry, so changes to the result don't
    /// reach the table entry.
    /// </summary>
    private HeroInformation GetByClass(HeroClass classType)
    {
        return new HeroInformation(HeroInformations.Instance.Heroes[classType]);
    }

    public static HeroCreator Instance = new HeroCreator();
}
