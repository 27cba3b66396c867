/*
 * Shows a location node's type as the button text and stores the node and a callback. Click passes
 * that node to the callback, so InitializeLocation must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseLocationButton : MonoBehaviour {

    public Image ImageLocation;
    public Text TextLocation;
    public LocationNode Node;
    public System.Action<LocationNode> ClickNode;

    public void InitializeLocation(LocationNode locationNode,System.Action<LocationNode> clickAction)
    {
        TextLocation.text = locationNode.Type.ToString();
        Node = locationNode;
        ClickNode = clickAction;
    }

    public void Click()
    {
        ClickNode(Node);
    }
}
