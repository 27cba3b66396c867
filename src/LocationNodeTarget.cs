/*
 * Forwards the first click to the game history with its node and ignores every later click.
 * ResetNode sets the node view's image to "Base".
 */
using UnityEngine;

public class LocationNodeTarget : MonoBehaviour
{
    private LocationNode m_node;
    private bool m_disabled = false;

    public void Initialize(LocationNode node)
    {
        m_node = node;
    }


    public void OnClick()
    {
        if(m_disabled) return;
        m_disabled = true;
        MainGameplay.Instance.GameHistory.ClickNextLocation(m_node);
    }

    public void ResetNode()
    {
        m_node.View.GetComponent<UIImageSwitch>().SetState("Base");
    }
}
