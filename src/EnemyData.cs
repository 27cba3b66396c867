/*
 * Serialized enemy definition covering the AI class and parameters, bestiary placement and
 * difficulty. It also has inspector context-menu helpers that adjust fields on the asset by hand.
 * FieldData is a loose value holder; each AIParams entry fills whichever fields its parameter
 * needs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;


[SerializeField]
public class EnemyData : UnitData
{
    public EnemyType EnemyType;
    public EnemyType EnemyTypeBestiary = EnemyType.None;
    public string EnemyAiClass;
    public List<FieldData> AIParams;
    public float WaveDelay;
    public int WorldEnvironmentIndex = -1;
    public bool CanBeHarder = true;

    public SpecialGameplayType SpecialGameplayType;

    // Data du bestiaire

    public bool InBestiary = true; 
    public int BestiaryIndex = 5000;
    public int WorldIndexBestiary = -1;

    // Difficulty
    public HealthType Life;
    public bool IsBoss;
    public EnemyDifficulty Difficulty;

    [ContextMenu("SetEnemyType")]
    public void SetEnemyType()
    {
        // Takes the first run of digits in the asset name and casts it to EnemyType, so a name
        // such as "Enemy12" gives value 12. A name without digits makes int.Parse throw
        // FormatException.
        string value = Regex.Match(name, @"\d+").Value;
        int enumInt = int.Parse(value);

        EnemyType = (EnemyType)enumInt;
    }

    [ContextMenu("IncrementEnemyVisual")]
    public void IncrementEnemyVisual()
    {
        // Steps Visual to the next enum value by its integer value, with no check that such a
        // value exists.
        Visual = (ResourcesFightVisual)((int)Visual + 1);
    }

    [ContextMenu("IncrementBestiaryWorldIndex")]
    public void IncrementBestiaryWorldIndex()
    {
        WorldIndexBestiary++;
    }

    [ContextMenu("ResetWorldIndex")]
    public void ResetWorldIndex()
    {
        WorldEnvironmentIndex = -1;
    }
}

[System.Serializable]
public class FieldData
{
    public int IntValue;
    public long LongValue;
    public float FloatValue;
    public double DoubleValue;
    public bool BoolValue;
    public string StringValue;
    public List<string> StringListValue;
    public ResourcesFight ResourcesFightValue;
    public List<AISequenceAction> SequenceActions;
    public AIAttackDefinition AttackDefinition;
    public List<AISequenceActions> ListSequenceActions;
    public AnimationCurve CurveValue;
    public AttackType AttackTypeValue;
    public HealthType HealthTypeValue;
}
