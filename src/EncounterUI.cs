/*
 * Pairs an encounter with the UI images that display it.
 */
using System.Collections.Generic;
using UnityEngine.UI;

internal class EncounterUI
{
    public Encounter Encounter;
    public List<Image> Images = new List<Image>();
}
