/*
 * Serializable data for one item type. Power chooses its pool in ItemsManager, IsRelic chooses
 * relic or item pools, and NotInArmory keeps it out of both.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemDescription
{
    public enum ItemPower
    {
        Power1,
        Power2,
        Power3,
        Power4,
        Power5,
        Power6
    }

    public string Name = string.Empty;
    public string Description = string.Empty;
    public int ID;
    public Sprite Sprite;
    public float Value;
    public CapacityType Type;
    public ItemPower Power;

    public bool IsRelic;
    public bool NotInArmory;
}
