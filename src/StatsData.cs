/*
 * Asset holding a list of units of any UnitData subclass.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StatsData : ScriptableObject
{
    public List<UnitData> UnitsList = new List<UnitData>();
}
