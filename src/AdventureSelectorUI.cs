/*
 * Shows one adventure card with up to three class portraits, the adventure name, one star per
 * completed achievement and a run-effect marker, and it forwards clicks to the callback given to
 * Initialize. Initialize undoes the greying from Disable and the boss marker from
 * SetSpecialAdventureSprites, so the same card can be initialized again for another adventure, and
 * it ends with the card marked available. Disable and SetSpecialAdventureSprites must be called
 * after Initialize, which would otherwise overwrite their changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class AdventureSelectorUI : MonoBehaviour {
    public Image Background;
    public Image Class1;
    public Image Class2;
    public Image Class3;

    public TextMeshProUGUI TextName;

    public GameObject ParentUnlocked;
    public GameObject ParentLocked;
    public GameObject RunEffectVisual;

    public TextMeshProUGUI TextPrice;

    // Sprites haut de l'aventure des étoiles
    public Image[] StarSprites;

    // Sprites basses (background) des étoiles
    public Image[] BackgroundStarSprites;

    public GameObject BossIndicator;

    [HideInInspector] public bool Available = false;

    /// <summary>
    /// Kept so that Click can hand it back to the callback along with this card.
    /// </summary>
    protected AdventureInformation m_aventureInfos;

    private Action<AdventureSelectorUI, AdventureInformation> m_actionClick;

    /// <summary>
    /// Initialize the display
    /// </summary>
    /// <param name="onclick">Function call when clicked</param>
    /// <param name="infos">The adventure informations</param>
    public virtual void Initialize(Action<AdventureSelectorUI, AdventureInformation> onclick, AdventureInformation infos) {
        // This is set back to true by SetAvailable later in this method, so every initialized card
        // ends up available.
        Available = false;

        m_actionClick = onclick;
        m_aventureInfos = infos;

        // Annule l'effet grisé du disable
        Class1.color = Color.white;
        Class2.color = Color.white;
        Class3.color = Color.white;
        Class2.enabled = true;
        Class3.enabled = true;

        BossIndicator.SetActive(false);

        GetComponent<Button>().interactable = true;

        foreach (var item in BackgroundStarSprites) {
            item.color = Color.white;
        }

        foreach (var item in StarSprites) {
            item.gameObject.SetActive(false);
        }

        // Classes must have at least one entry, and only the first three are shown.
        Class1.sprite = HeroInformations.Instance.GetDefaultSprite(infos.Composition.Classes[0]);

        if (infos.Composition.Classes.Length > 1)
        {
            Class2.sprite = HeroInformations.Instance.GetDefaultSprite(infos.Composition.Classes[1]);
        }
        else
        {
            // A hidden slot is re-enabled at the start of Initialize, so a reused card shows it
            // again for a later adventure with more classes.
            Class2.enabled = false;
        }

        if (infos.Composition.Classes.Length > 2)
        {
            Class3.sprite = HeroInformations.Instance.GetDefaultSprite(infos.Composition.Classes[2]);
        }
        else
        {
            Class3.enabled = false;
        }

        // The name key is zero-based while LevelIndex is not: LevelIndex 3 gives "ADV_2_NAME". The
        // achievement state below uses LevelIndex unchanged.
        TranslationBase.SetText(TextName, "ADV_" + (infos.LevelIndex - 1) + "_NAME");

        SetAvailable();

        var adventureState = AchievementsManager.Instance.GetAdventureState(infos.LevelIndex);

        if (adventureState != null) {
            int achievementFinished = 0;

            // Done and JustDone both count as finished, and that many stars are lit starting from
            // the first, so StarSprites needs at least as many entries as the adventure's
            // achievements.
            foreach (var item in adventureState.Achievements) {
                if (item.CompletionState == (int)AchievementCompletion.JustDone || item.CompletionState ==
                    (int)AchievementCompletion.Done) {
                    achievementFinished += 1;
                }
            }

            for (int i = 0; i < achievementFinished; i++) {
                StarSprites[i].gameObject.SetActive(true);
            }
        }

        if (infos.RunEffects.Count != 0) {
            RunEffectVisual.SetActive(true);
        } else {
            RunEffectVisual.SetActive(false);
        }
    }

    /// <summary>
    /// Griser le visuel de l'aventure
    /// </summary>
    public void Disable()
    {
        // Only the visuals and the button are changed; ParentLocked and Available keep the values
        // that SetAvailable gave them.
        GetComponent<Button>().interactable = false;
        Class1.color = Color.gray;
        Class2.color = Color.gray;
        Class3.color = Color.gray;

        foreach (var item in BackgroundStarSprites)
        {
            item.color = Color.gray;
        }

        GraphicsTool.DarkenUI(BossIndicator);
        GraphicsTool.DarkenUI(RunEffectVisual);
    }

    /// <summary>
    /// Portrait slots that Initialize disabled stay hidden, because only their sprites are changed
    /// here.
    /// </summary>
    public void SetSpecialAdventureSprites(Sprite classRandom) {
        Class1.sprite = classRandom;
        Class2.sprite = classRandom;
        Class3.sprite = classRandom;

        BossIndicator.SetActive(true);
    }

    /// <summary>
    /// Disable the locked parent
    /// </summary>
    public void SetAvailable()
    {
        ParentLocked.gameObject.SetActive(false);
        ParentUnlocked.gameObject.SetActive(true);
        Available = true;

        GraphicsTool.LightenUI(BossIndicator);
        GraphicsTool.LightenUI(RunEffectVisual);
    }

    /// <summary>
    /// Activate by the Unity Button component to change
    /// the selected adventure
    /// </summary>
    public virtual void Click() {
        // Initialize must have run first, since it is what sets this callback.
        m_actionClick(this, m_aventureInfos);
    }
}
