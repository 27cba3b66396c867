/*
 * Hooks the attached Button so a click calls clickAction with this hero class; each call adds
 * another listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeroClassUI : MonoBehaviour
{
    public Image ImageClass;
    public Text TextClass;

    public void SetClickAction(HeroClass heroClass, Action<HeroClass> clickAction)
    {
        GetComponent<Button>().onClick.AddListener(() => { clickAction(heroClass); });
    }
}
