/*
 * Serializable data classes for one world's generation settings. They hold the location count, the
 * node types with their count and position ranges, weighted fight, event and hard-fight entries
 * with their allowed difficulties, the boss, event and hard-fight count ranges, the enemy text
 * color and visual resources. The classes hold no logic, only field defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WorldDefinition
{
   public bool InBuild = true;
   public int Index;
   public int LocationCount = 15;
   
   public List<LocationDefinition> Locations = new List<LocationDefinition>();
   [ArrayElementTitle("Enemy")]
   public List<FightProbabilityDefinition> Fights = new List<FightProbabilityDefinition>();
   [ArrayElementTitle("EventType")]
   public List<EventProbabilityDefinition> Events = new List<EventProbabilityDefinition>();
   
   [ArrayElementTitle("Enemies")]
   public List<HardFightProbabilityDefinition> HardFight = new List<HardFightProbabilityDefinition>();

   public EnemyType Boss;
   
   /// <summary>
   /// Count ranges for events and hard fights, stored as separate minimum and maximum integers.
   /// </summary>
   public int EventCountMin;
   public int EventCountMax;
   public int HardFightCountMin;
   public int HardFightCountMax;

   public UnityEngine.Color ColorEnemyText = UnityEngine.Color.white;

   public ResourcesWorld Environment;
   public BaseBoardItem PrefabBlockable;
}

[Serializable]
public class LocationDefinition
{
   public LocationNode.NodeType Type;
   public int CountMin;
   public int CountMax;
   public int MinimumLocation;
   /// <summary>
   /// Defaults to -1 while MinimumLocation defaults to 0, so an unset maximum lies outside any
   /// non-negative location index.
   /// </summary>
   public int MaximumLocation = -1;
}

[Serializable]
public class FightProbabilityDefinition
{
   public EnemyType Enemy;
   /// <summary>
   /// Every weighted entry type defaults to a weight of 10, so newly added entries start with equal
   /// weight.
   /// </summary>
   public int Probability = 10;
   public List<int> Difficulties;
}

[Serializable]
public class EventProbabilityDefinition
{
   public GameEventType EventType;
   public int Probability = 10;
   public List<int> Difficulties;
   public int SimpleEventIndex;
   public List<EnemyType> EnemiesAvailable = new List<EnemyType>();
}

[Serializable]
public class HardFightProbabilityDefinition
{
   public int Probability = 10;
   public List<int> Difficulties;
   public List<EnemyType> Enemies;
}
