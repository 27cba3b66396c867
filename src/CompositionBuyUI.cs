using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CompositionBuyUI : CompositionUI
{
    public Text TextCost;
    public GameObject Available;

    /// <summary>
    /// Left empty, so the base setup and click callback are never run for this tile.
    /// </summary>
    public override void Initialize(Action<CompositionInformation, Transform> actionClick, CompositionInformation infos)
    {
    }

    public void SetBought()
    {
    }

    public override void Click()
    {
    }
}
