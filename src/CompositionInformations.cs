/*
 * Holds serializable records of hero compositions and a scene component that keeps a list of them.
 * Each record has an ID, a name, its hero classes with a count per class, a price, a locked flag
 * and a list of leader instances. On Awake the component stores itself in the static Instance and
 * replaces its list with only the unlocked entries. After that, GetByID, which scans the list
 * linearly, can only find unlocked compositions. CompositionComparer orders compositions by
 * ascending price.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CompositionInformation
{
    public int ID;
    public string Name;
    public HeroClass[] Classes;
    public int[] CountClasses;
    public int Price;
    public bool Locked;

    List<LeaderInstance> m_leaderDatas = new List<LeaderInstance>();

    public List<LeaderInstance> LeaderDatas
    {
        set
        {
            m_leaderDatas = value;
        }
        get
        {
            return m_leaderDatas;
        }
    }

    public CompositionInformation(HeroClass[] classes)
    {
        Classes = classes;
        // Fixes three class slots, each with a count of 3, whatever length the classes array has.
        CountClasses = new int[3];
        CountClasses[0] = 3;
        CountClasses[1] = 3;
        CountClasses[2] = 3;
    }

    /// <summary>
    /// Returns the first leader whose HeroClass matches, or null if there is none; any later
    /// matches are ignored.
    /// </summary>
    public LeaderInstance GetLeader(HeroClass heroClass)
    {
        foreach (var data in m_leaderDatas)
        {
            if (data.HeroClass == heroClass)
                return data;
        }
        return null;
    }

    /// <summary>
    /// Leaves Classes and CountClasses null; serialized fields are expected to be filled in after
    /// construction.
    /// </summary>
    public CompositionInformation()
    {
    }
}
class CompositionComparer : IComparer<CompositionInformation>
{
    public int Compare(CompositionInformation x, CompositionInformation y)
    {
        // Equal prices compare as 0, so the sort in use decides how those compositions are
        // ordered.
        return x.Price.CompareTo(y.Price);
    }
}


public class CompositionInformations : MonoBehaviour
{
    public static CompositionInformations Instance;
    public List<CompositionInformation> CompositionInfos;

    public CompositionInformation GetByID(int id)
    {
        foreach (var comp in CompositionInfos)
        {
            if (comp.ID == id)
                return comp;
        }

        // Null when no composition has this ID, which includes any that were locked before Awake
        // filtered them out.
        return null;
    }

    void Awake()
    {
        Instance = this;
        var composition = new List<CompositionInformation>();
        foreach (var comp in CompositionInfos)
        {
            if (!comp.Locked)
                composition.Add(comp);
        }

        CompositionInfos = composition;
    }
}
