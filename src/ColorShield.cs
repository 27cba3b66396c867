/*
 * Boss-linked shield shown in blue or pink. Initialize subscribes to the boss's color-change
 * event, any change destroys the shield, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class ColorShield : MonoBehaviour
{
    public ActorViewStandAlone View;

    AIBossCemetery m_bossAI;

    public void Initialize (AIBossCemetery bossAI, bool isBlue)
    {
        m_bossAI = bossAI;

        SetColor (isBlue);

        m_bossAI.OnColorChange += OnSwitchColor;
    }

    public void SetColor (bool isBlue)
    {
        View.SetState ("Idle" + (isBlue ? "Blue" : "Pink"));
    }

    public void OnSwitchColor (bool color)
    {
        Destroy (this.gameObject);
    }

    private void OnDestroy ()
    {
        m_bossAI.OnColorChange -= OnSwitchColor;
    }
}
