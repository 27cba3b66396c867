/*
 * Holds hero runtime state. HeroInstance keeps a class and a life value in its own fields.
 * LeaderInstance overrides those properties and stores every value in a LeaderGenerated save
 * record, so each setter writes directly into that record. ToData and GetData both return the
 * record it holds. Enums and the attack value are turned into the record's integer fields as they
 * are written.
 */
using UnityEngine;

public class HeroInstance
{
    private HeroClass m_heroClass;
    private float m_life;

    public HeroInstance()
    {
    }

    public virtual HeroClass HeroClass
    {
        get
        {
            return m_heroClass;
        }

        set
        {
            m_heroClass = value;
        }
    }

    public virtual float Life
    {
        get
        {
            return m_life;
        }

        set
        {
            m_life = value;
        }

    }
}

public class LeaderInstance : HeroInstance
{
    /// <summary>
    /// Backing store for every LeaderInstance property, including the overridden HeroClass and
    /// Life. The base class fields are left unused.
    /// </summary>
    private com.pelnerix.dts.GlobalSave.Types.LeaderGenerated m_data;

    /// <summary>
    /// Starts from an empty record.
    /// </summary>
    public LeaderInstance()
    {
        m_data = new com.pelnerix.dts.GlobalSave.Types.LeaderGenerated();
    }

    /// <summary>
    /// Keeps the passed record itself, so later setters change that same object.
    /// </summary>
    public LeaderInstance(com.pelnerix.dts.GlobalSave.Types.LeaderGenerated data)
    {
        m_data = data;
    }

    public int LeaderType
    {
        get
        {
            return m_data.Type;
        }

        set
        {
            m_data.Type = value;
        }
    }

    public float LifeMax
    {
        get
        {
            return m_data.LifeMax;
        }

        set
        {
            m_data.LifeMax = value;
        }
    }

    public float Attack
    {
        get
        {
            return m_data.Attack;
        }

        set
        {
            // Stored as an int, so a fractional attack is truncated: 7.9 is saved as 7.
            m_data.Attack = (int)value;
        }
    }

    public int Level
    {
        get
        {
            return m_data.Level;
        }

        set
        {
            m_data.Level = value;
        }
    }

    public int XP
    {
        get
        {
            return m_data.Xp;
        }

        set
        {
            m_data.Xp = value;
        }
    }

    public string Name
    {
        get
        {
            return m_data.Name;
        }

        set
        {
            m_data.Name = value;
        }
    }

    public CapacityType LeaderCapacity
    {
        get
        {
            // Stored as an int in the record and turned back into a CapacityType each time it is
            // read.
            return (CapacityType)m_data.Capacity;
        }

        set
        {
            m_data.Capacity = (int)value;
        }
    }

    /// <summary>
    /// Redirected to the record, so a value set through a HeroInstance reference is saved as well.
    /// </summary>
    public override HeroClass HeroClass
    {
        get
        {
            return (HeroClass)m_data.HeroClass;
        }

        set
        {
            m_data.HeroClass = (int)value;
        }
    }

    public override float Life
    {
        get
        {
            return m_data.Life;
        }

        set
        {
            m_data.Life = value;
        }
    }

    public com.pelnerix.dts.GlobalSave.Types.LeaderGenerated ToData()
    {
        return m_data;
    }

    internal com.pelnerix.dts.GlobalSave.Types.LeaderGenerated GetData()
    {
        return m_data;
    }
}
