/*
 * Leader definition asset: class, rarity, capacity, the stat-generation inputs used by
 * LeadersGenerator, and a skin palette that recolours sprite pixels keyed by their red value.
 */
using UnityEngine;
using System.Collections.Generic;

#region LEADER_DATA

public class LeaderData : UnitData
{
    [System.Serializable]
    public class ColorToReplace
    {
        public string Name;

        public int RedToReplace;
        public Color NewColor = Color.white;

        public ColorToReplace(string newName, int newRed, Color newColor)
        {
            Name = newName;
            RedToReplace = newRed;
            NewColor = newColor;
        }

        /// <summary>
        /// Copies all three fields; Color is a struct, so NewColor is copied by value.
        /// </summary>
        public ColorToReplace(ColorToReplace colorSkin)
        {
            Name = colorSkin.Name;
            RedToReplace = colorSkin.RedToReplace;
            NewColor = colorSkin.NewColor;
        }
    }

    public int LeaderType;
    public HeroClass Class;
    public LeaderRarity Rarity;
    public CapacityType LeaderCapacity;

    // GENERATION
    public int LifeMin;
    public int DamageMin;
    public int Variation;

    public int LifeCost;
    public int DamageCost;

    public int VariationLifeMin;
    public int VariationDamageMin;

    public string Name;

    public List<ColorToReplace> ColorsSkin;

    public Color[] ColorsToReplace
    {
        get
        {
            // Builds a new 256-entry lookup on every get, one slot per red value from 0 to 255.
            // Unlisted slots keep the default transparent black, and a later duplicate
            // RedToReplace overwrites an earlier one. A value outside 0 to 255 throws
            // IndexOutOfRangeException.
            Color[] replaceColor = new Color[256];
            foreach (ColorToReplace colorToReplace in ColorsSkin)
            {
                replaceColor[colorToReplace.RedToReplace] = colorToReplace.NewColor;
            }

            return replaceColor;
        }
    }
}

#endregion // LEADER_DATA
