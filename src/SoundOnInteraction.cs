/*
 * Plays the sound named by SoundKey through SoundsManager on click. It also plays on enable or on
 * disable when the matching flag is set. Awake deactivates the object when it is named
 * ButtonCredits, ButtonShop or ButtonSettings.
 */
using UnityEngine;

public class SoundOnInteraction : MonoBehaviour
{
    public bool PlayOnEnable;
    public bool PlayOnDisable;
    public string SoundKey;

    public void OnClick()
    {
        PlaySound();
    }

    private void PlaySound()
    {
        SoundsManager.PlaySound(SoundKey);
    }

    private void OnEnable()
    {
        if(!PlayOnEnable)
            return;

        PlaySound();
    }

    private void OnDisable()
    {
        if(!PlayOnDisable)
            return;

        PlaySound();
    }
    /// <summary>
    /// The name checks are exact and case-sensitive. Any other name leaves the object active.
    /// </summary>
    private void Awake() 
    {
        if(gameObject.name == "ButtonCredits")
        {
            gameObject.SetActive(false);
            return;        
    
        }
        if(gameObject.name ==  "ButtonShop")
        {
            gameObject.SetActive(false);
            return;
        }
        if(gameObject.name == "ButtonSettings")
        {
            gameObject.SetActive(false);
        }
    }
}
