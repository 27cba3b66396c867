/*
 * Holds one capacity choice's visuals. SetClickAction adds a listener that passes this choice's
 * index to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeCapacityUI : MonoBehaviour
{

    public Image ImageCapacity;
    public Text  DescriptionCapacity;
    public Text TextTitle;
    public Button Button;

    public void SetClickAction(Action<int> clickCapacity, int choiceIndex)
    {
        Button.onClick.AddListener(() =>  { clickCapacity(choiceIndex); });
    }

}
