/*
 * Lazily created singleton holding two global UI flags: whether the UI is interactable (default
 * true) and whether a blocking animation is playing. Callers such as the tavern purchase set and
 * clear these flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager 
{
    private static UIManager s_instance;

    public static UIManager Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new UIManager();
            return s_instance;
        }
        // The setter allows replacing or clearing the instance; after null, the next get creates a
        // fresh one with default flags.
        set
        {
            s_instance = value;
        }
    }
    
    private bool m_isPlayingAnimation;
    private bool m_uiInteractableState = true;

    public bool IsInteractable => m_uiInteractableState;
 
    internal void SetInteractable(bool state)
    {
        m_uiInteractableState = state;
    }

    public void PlayAnimation()
    {
        m_isPlayingAnimation = true;
    }

    public void StopPlayAnimation()
    {
        m_isPlayingAnimation = false;
    }

    public bool IsPlayingAnimation()
    {
        return m_isPlayingAnimation;
    }
}
