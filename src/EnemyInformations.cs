/*
 * Loads every enemy definition from a stats asset into a dictionary keyed by enemy type when the
 * component wakes, and publishes the component through a static instance. EnemyInformation wraps
 * one definition for a spawned unit. It resolves a translated display name and reads
 * enemy-specific fields by casting the base UnitData back to EnemyData. GetHardType uses the
 * dictionary to pick a random variant that shares the same bestiary group. EnemyView reads both
 * the dictionary and the wrapper when an enemy is initialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class EnemyInformation : UnitInformation
{
    /// <summary>
    /// The AI class name that EnemyView passes to AIFactory.GetAI to build this enemy's behaviour.
    /// </summary>
    private string m_enemyAi;

    public EnemyInformation(EnemyData unitData) : base(unitData)
    {
        // The translation key comes from the enum's integer value, so a type with value 3 looks up
        // "ENEMY_3".
        Name = TranslationBase.Instance.GetTranslationFor($"ENEMY_{((int) unitData.EnemyType).ToString()}");
		Debug.Log("ENEMY NAME" + Name);

		// Only a translation equal to this exact literal is swapped for the fixed display string
		// below.
		if (Name =="Gren00b")
		{
			Name = "蛤蟆大王";
		}

        m_enemyAi = unitData.EnemyAiClass;
    }

    public string EnemyAi
    {
        get { return m_enemyAi; }
    }

    public EnemyType EnemyType
    {
        get { return ((EnemyData)UnitData).EnemyType; }
    }

    public float WaveDelay
    {
        get { return ((EnemyData)UnitData).WaveDelay; }
    }

    public SpecialGameplayType SpecialGameplayType
    {
        get { return ((EnemyData)UnitData).SpecialGameplayType; }
    }

    public int WorldEnvironmentIndex
    {
        get { return ((EnemyData)UnitData).WorldEnvironmentIndex; }
    }

    public List<FieldData> AIParams
    {
        get { return ((EnemyData)UnitData).AIParams; }
    }
}

public class EnemyInformations : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until then, and if several instances exist the last one to
    /// wake wins.
    /// </summary>
    public static EnemyInformations Instance;

    public StatsData Datas;

    [HideInInspector] public Dictionary<EnemyType, EnemyData> EnemiesDic = new Dictionary<EnemyType, EnemyData>();

    void Awake()
    {
        Instance = this;
        Init();
    }

    private void Init()
    {
        // Every entry must be an EnemyData, or the cast yields null and the next line throws. A
        // repeated EnemyType makes Dictionary.Add throw ArgumentException.
        foreach (UnitData unitData in Datas.UnitsList)
        {
            EnemyData enemyData = unitData as EnemyData;
            EnemiesDic.Add(enemyData.EnemyType, enemyData);
        }
    }

    internal EnemyDifficulty GetDifficulty(EnemyType enemyType)
    {
        // Throws KeyNotFoundException for a type that is not in the dictionary.
        return EnemiesDic[enemyType].Difficulty;
    }

    public EnemyType GetHardType(EnemyType type, out bool found)
    {
        found = false;
        EnemyData enemyData = EnemiesDic[type];

        // The group key is the bestiary type, or the enemy's own type when that is None; other
        // entries are compared by the same rule.
        EnemyType typeToFind = enemyData.EnemyType;
        if (enemyData.EnemyTypeBestiary != EnemyType.None)
        {
            typeToFind = enemyData.EnemyTypeBestiary;
        }

        List<EnemyType> candidates = new List<EnemyType>();
        foreach (EnemyData data in EnemiesDic.Values)
        {
            if (data.EnemyType == type)
            {
                continue;
            }

            EnemyType compare = data.EnemyType;
            if (data.EnemyTypeBestiary != EnemyType.None)
            {
                compare = data.EnemyTypeBestiary;
            }

            // Example: for type A with bestiary B, a Hard entry C with bestiary B and a Hard entry
            // of type B with no bestiary both qualify.
            if (compare == typeToFind && data.Difficulty == EnemyDifficulty.Hard)
            {
                candidates.Add(data.EnemyType);
            }
        }

        if (candidates.Count > 0)
        {
            found = true;
        }

        //TRY NOOB
        if (enemyData.Difficulty == EnemyDifficulty.Noob && candidates.Count == 0)
        {
            foreach (EnemyData data in EnemiesDic.Values)
            {
                if (data.EnemyType == type)
                {
                    continue;
                }

                EnemyType compare = data.EnemyType;
                if (data.EnemyTypeBestiary != EnemyType.None)
                {
                    compare = data.EnemyTypeBestiary;
                }

                // This Noob fallback never sets found, so the caller can get a different type back
                // while found stays false.
                if (compare == typeToFind && data.Difficulty == EnemyDifficulty.Noob)
                {
                    candidates.Add(data.EnemyType);
                }
            }
        }


        if (candidates.Count == 0)
        {
            // With no candidate in either pass, the input type is returned unchanged.
            return type;
        }

        int random = UnityEngine.Random.Range(0, candidates.Count);
        return candidates[random];
    }
}
