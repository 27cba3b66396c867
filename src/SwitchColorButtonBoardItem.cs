/*
 * Floor button that flips its color between Blue and Pink each time a group steps onto it. On each
 * flip it shows the pressed state, plays a swap sound and raises OnSwitch. Leaving shows the idle
 * state of the current color.
 */
using System;
using UnityEngine;

public class SwitchColorButtonBoardItem : BaseBoardItem
{
    [SerializeField]
    private string m_currentColor = "Blue";

    public ActorViewStandAlone View;
    public Action OnSwitch;

    private bool m_lockFirstPress = false;

    protected override void OnInitializeInternal()
    {
        if(m_currentCase.CurrentGroup != null)
        {
            // A group already standing here at setup would otherwise trigger a switch on its first
            // enter event.
            m_lockFirstPress = true;
        }

        SetPositionToCase();
    }

    public override void OnEnter(HeroGroupView currentGroup)
    {
        if (m_lockFirstPress)
        {
            // The first press only shows the pressed look; the color and OnSwitch are unchanged.
            View.SetState("Pressed" + m_currentColor);
            m_lockFirstPress = false;
            return;
        }

        // The color flips before the state name is built, so a Blue button shows "PressedPink".
        SwitchColor();
        View.SetState("Pressed" + m_currentColor);
        SoundsManager.PlaySound("event:/SFX/Enemy/bossShadowQueen/SFX_BossShadowQueen_color_swap_01");

        OnSwitch?.Invoke();
    }

    public override void OnExit(HeroGroupView currentGroup)
    {
        View.SetState("Idle" + m_currentColor);
    }

    public void SetColor(bool isBlue)
    {
        // This only changes the stored color; the view keeps its state until the next enter or
        // exit.
        if(isBlue)
        {
            m_currentColor = "Blue";
        }
        else
        {
            m_currentColor = "Pink";
        }
    }

    private void SwitchColor()
    {
        if (m_currentColor == "Blue")
        {
            m_currentColor = "Pink";
        }
        else
        {
            m_currentColor = "Blue";
        }
    }

    public void SetPositionToCase()
    {
        transform.position = m_currentCase.transform.position;
    }
}
