/*
 * Holds view-side links for a map node. SetOff switches its image to the "Off" state and tints it
 * grey.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationNodeView : MonoBehaviour
{
    [HideInInspector]
    public List<LocationNodeView> NextNodes;
    [HideInInspector]
    public List<GameObject> Links;
    public LocationNode Node;

    public void SetOff()
    {
        GetComponent<UIImageSwitch>().SetState("Off");
        GetComponent<UnityEngine.UI.Image>().color = Color.grey;
    }
}
