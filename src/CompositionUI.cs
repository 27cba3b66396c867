/*
 * Base card for a hero composition. Initialize stores the click callback and the data, sets one
 * sprite per class and the translated name. Click passes the data and this card's transform to the
 * callback. Subclasses override both methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CompositionUI : MonoBehaviour
{
    public Image Background;
    public Image[] ClassesSprites;
    public TextMeshProUGUI TextName;

    protected CompositionInformation m_composition;
    private Action<CompositionInformation, Transform> m_actionClick;

    public virtual void Initialize(Action<CompositionInformation, Transform> actionClick, CompositionInformation infos)
    {
        m_actionClick = actionClick;

        m_composition = infos;

        // Classes must not outnumber ClassesSprites; any extra sprite slots keep their previous
        // sprite.
        for (int i = 0; i < infos.Classes.Length; i++)
        {
            ClassesSprites[i].sprite = HeroInformations.Instance.GetDefaultSprite(infos.Classes[i]);
        }

        // The key is built from the ID, so ID 3 gives "COMPOSITION_3".
        TranslationBase.SetText(TextName, "COMPOSITION_" + infos.ID, string.Empty);
    }

    public virtual void Click()
    {
        // Initialize must run first so that the callback is set.
        m_actionClick(m_composition, transform);
    }
}
