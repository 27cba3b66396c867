/*
 * Holds the stats of one hero unit and indexes hero class data for lookups. `HeroInformation`
 * extends `UnitInformation`, takes its starting `Damage` and `Life` from a `ClassData` or a
 * `LeaderData`, and gets an ID from a static counter shared by both constructors.
 * `HeroInformations` is a scene singleton that fills `Heroes` from its `StatsData` in `Awake`. It
 * then serves class lookups, new `HeroInformation` objects, max-life changes and sprites taken
 * from the first state of each class's `ActorView`.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class HeroInformation : UnitInformation
{   
	public int     Level = 1;
	public float   Life;
    private float _damage;
    public float   MoveSpeed = 0.5f;
    private int    _cost;
    public HeroItem Item;
    //unique id of bainding leraders and units 
    public int ID;
    
    
    //for leaders : binding leader/unit
    public LeaderInstance LeaderData;

    /// <summary>
    /// Post-incremented by each constructor, so IDs run 0, 1, 2… across all heroes and leaders;
    /// nothing here resets it.
    /// </summary>
    private static int s_currentID;


    public HeroInformation(ClassData classData) : base(classData)
    {       
        Damage = classData.Damage;
        Life = classData.LifeMax;

        ID = s_currentID++;
    }
    
    public HeroInformation(LeaderData classData) : base(classData)
    {
        Name = classData.name;
        Damage = classData.DamageMin;
        Life = classData.LifeMax;
        
        ID = s_currentID++;
    }
	
    /// <summary>
    /// These casts need `UnitData` to be a `ClassData`, as it is when the `ClassData` constructor
    /// was used.
    /// </summary>
    public HeroClass ClassType                      { get { return ((ClassData) UnitData).HeroClass; } }
    public int       Range                          { get { return ((ClassData) UnitData).Range; } }
    public bool      IsInvocation                   { get { return ((ClassData) UnitData).IsInvocation; } }

    public int Cost
    {
        get { return _cost; }
        set { _cost = value; }
    }

    public float Damage
    {
        get { return _damage; }
        set { _damage = value; }
    }
}

public class HeroInformations : MonoBehaviour
{
    public StatsData               Datas;
	
	public Dictionary<HeroClass, ClassData> Heroes = new Dictionary<HeroClass, ClassData>();

    /// <summary>
    /// The character skins, each kept in its own scene that the start scene loads and pools.
    /// </summary>
    public List<CharacterSkin> Skins = new List<CharacterSkin>();
    
    public static HeroInformations Instance;


    private void Awake()
    {
        Instance = this;
        Init();
    }

    void Start ()
	{
		
	}

	void Init()
	{
	    foreach (var unitData in this.Datas.UnitsList)
	    {
	        ClassData classData = unitData as ClassData;
			// `Dictionary.Add` throws on a repeated `HeroClass`, so each class may appear only
			// once in `UnitsList`.
			this.Heroes.Add(classData.HeroClass, classData);
	    }		    
	}

    public void AddLifeMax(HeroClass heroClass, float value)
    {
        // Edits the shared `ClassData`, not existing `HeroInformation` objects. The new value is
        // based on the current `LifeMax`, and an unregistered class throws `KeyNotFoundException`.
        this.Heroes[heroClass].LifeMaxInternal = this.Heroes[heroClass].LifeMax + value;
    }

    public void RemoveLifeMax(HeroClass heroClass, float value)
    {
        this.Heroes[heroClass].LifeMaxInternal = this.Heroes[heroClass].LifeMax - value;
    }

    public HeroInformation GetNewHeroInformations(HeroClass classType)
    {
        // Each call makes a fresh object with the next ID, reading `Damage` and `LifeMax` from the
        // class data as they are now.
        HeroInformation info = new HeroInformation(this.Heroes[classType]);
        return info;
    }

    public ClassData GetHeroInformations(HeroClass classType)
    {
        return this.Heroes[classType];
    }

    public Sprite GetDefaultSprite(HeroClass classType)
    {
        ClassData classData = null;
        // A missing class is only logged here; the indexer on the next line then throws.
        if (!this.Heroes.TryGetValue(classType, out classData))
        {
            Debug.LogError("Can't find " + classType);    
        }
        return this.Heroes[classType].GetOrLoadVisual().GetComponent<ActorView>().States[0].Animation.Sprites[0];
    }

    public List<Sprite> GetIdleSprite(HeroClass classType)
    {
        ClassData classData = null;
        if (!this.Heroes.TryGetValue(classType, out classData))
        {
            Debug.LogError("Can't find " + classType);    
        }
        return this.Heroes[classType].GetOrLoadVisual().GetComponent<ActorView>().States[0].Animation.Sprites;
    }

}
