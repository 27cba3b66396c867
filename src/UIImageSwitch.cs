/*
 * Swaps an Image's sprite to the one registered under a given name in the inspector list of
 * UIState entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class UIState
{
    public string Name;
    public Sprite Sprite;
}

public class UIImageSwitch : MonoBehaviour
{
    public Image ImageComponent = null;
    public UIState[] states;   

    public void SetState(string name)
    {
        if (ImageComponent != null)
        {
            // The name must match an entry exactly (case-sensitive), because GetStateByName
            // returns null otherwise and .Sprite is then read from that null.
            ImageComponent.sprite = GetStateByName(name).Sprite;
        }
        else
        {
            Debug.LogError("Missing Image component in UIImageSwitch");
        }
    }

    UIState GetStateByName(string name)
    {
        // If two entries share a name, the first one wins.
        foreach (var item in states)
        {
            if (item.Name == name)
            {
                return item;
            }
        }

        return null;
    }
}
