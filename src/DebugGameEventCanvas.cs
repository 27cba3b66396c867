/*
 * Debug menu for steering a DebugGameEvent node by hand. Initialize shows the fight-or-event menu
 * and sets Waiting. CommonSetup swaps that menu for a list of buttons built from fight definitions
 * or event descriptions. Selections and the return and start buttons are forwarded to the node.
 * Waiting stays true until Start or Return is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DebugGameEventCanvas : MonoBehaviour {

    public DebugGameEventButton ButtonPrefab;
    public GameObject MenuPanel;
    public Transform ButtonParent;
    public GameObject ReturnStartPanel;
    public bool Waiting = false;

    private List<DebugGameEventButton> m_buttons = new List<DebugGameEventButton>();

    private DebugGameEventButton m_selectedEvent;
    private DebugGameEventButton m_selectedFight;

    private DebugGameEvent m_node;




    /// <summary>
    /// Must run before any click handler, because they all use m_node.
    /// </summary>
    public void Initialize(DebugGameEvent node) {
        MenuPanel.SetActive(true);
        ButtonParent.gameObject.SetActive(false);
        ReturnStartPanel.SetActive(false);
        Waiting = true;
        m_node = node;
    }

    /// <summary>
    /// Clears the previous list, so switching between fights and events never leaves old buttons
    /// behind.
    /// </summary>
    public void CommonSetup() {
        ClearButtons();
        MenuPanel.SetActive(false);
        ButtonParent.gameObject.SetActive(true);
        ReturnStartPanel.SetActive(true);
    }

    public void InitializeEvent(List<SimpleGameEventInformation> events) {
        CommonSetup();
        int cpt = 0;

        foreach (var ev in events) {
            var button = CreateButton();
            button.InitalizeEvent(cpt, OnSelectEvent, ev.Name);
            m_buttons.Add(button);
            cpt++;
        }
    }

    public void InitialiseFight(List<FightDefinition> fights) {
        CommonSetup();
        int cpt = 0;
        foreach (var f in fights) {
            var button = CreateButton();
            // Each button's index is the fight's position in fights, and that index is what
            // SetFight receives.
            button.InitializeFight(cpt, OnSelectFight, f.Enemies.ToArray());
            m_buttons.Add(button);
            cpt++;
        }
    }

    private DebugGameEventButton CreateButton() {
        var button = Instantiate(ButtonPrefab, ButtonParent);
        return button;
    }

    public void ClearButtons() {

        for (int i = m_buttons.Count - 1; i >= 0; i--) {
            Destroy(m_buttons[i].gameObject);
            m_buttons.RemoveAt(i);
        }
        m_buttons.Clear();
    }

    public void OnClickFight() {
        m_node.SetIsFight(true);
    }
    public void OnClickEvent() {
        m_node.SetIsFight(false);
    }

    public void OnClickReturn() {
        m_node.Return();
        Waiting = false;
    }

    public void OnClickStart() {
        Waiting = false;
    }

    /// <summary>
    /// Clicking the selected button again toggles it off, but SetFight is still called with its
    /// index. Clicking a different button moves the highlight to it.
    /// </summary>
    public void OnSelectFight(int index, DebugGameEventButton btn) {
        m_node.SetFight(index);
        btn.Select();
        if (m_selectedFight == btn) {
            m_selectedFight.DeSelect();
            m_selectedFight = null;
        } else {
            if (m_selectedFight != null) {
                m_selectedFight.DeSelect();
            }
            m_selectedFight = btn;
        }
    }


    /// <summary>
    /// Toggles the same way as OnSelectFight but keeps its own selection, so one fight and one
    /// event can be highlighted at the same time.
    /// </summary>
    public void OnSelectEvent(int index, DebugGameEventButton btn) {
        m_node.SetEvent(index);
        btn.Select();
        if (m_selectedEvent == btn) {
            m_selectedEvent.DeSelect();
            m_selectedEvent = null;
        } else {
            if (m_selectedEvent != null) {
                m_selectedEvent.DeSelect();
            }
            m_selectedEvent = btn;
        }

    }
}
