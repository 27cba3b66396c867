/*
 * Fills a read-only list of run-effect descriptions for one adventure and shows the combined score
 * multiplier. Initialize can register ApplyClose with BackbtnManager. It then brings the pooled
 * description entries in line with the adventure's effects and recomputes the multiplier from the
 * active entries. Last, it stores the adventure, which OnClickNext uses to start play after
 * popping the back action. Close does not hide the canvas itself but goes through
 * BackbtnManager.OnBack.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasRunEffectAventure : MonoBehaviour
{
    public Transform ContentParent;
    public GameObject RunDescriptionPrefab;

    public TextMeshProUGUI MultiplierText;
    
    private AdventureInformation m_adventureInfo;

    private ChooseAdventureScene m_scene;

    /// <summary>
    /// Pool of description entries kept across Initialize calls; it only grows.
    /// </summary>
    private List<RunEffectDescriptionUI> m_effectDisplay = new List<RunEffectDescriptionUI>();

    public void Initialize(AdventureInformation adventure, bool registerBack = true)
    {
        if(registerBack)
        {
            BackbtnManager.Instance.RegisterBackAction(ApplyClose);
        }

        int l_index = 0;

        // Existing entries are reused in order (shown again) and new ones are created only when the
        // list is too short. Entries are never destroyed, only deactivated.
        foreach (RunEffectType itemData in adventure.RunEffects)
        {
            if (l_index >= m_effectDisplay.Count)
            {
                RunEffectDescriptionUI itemContent = Instantiate(RunDescriptionPrefab, ContentParent).GetComponent<RunEffectDescriptionUI>();
                itemContent.Initialize(RunEffectManager.Instance.GetRunEffectDescription(itemData));
                // Entries here are display-only. SetInteractable(false) runs only when an entry is
                // created, so reused entries keep the state they had then.
                itemContent.SetInteractable(false);
                m_effectDisplay.Add(itemContent);
            }
            else
            {
                m_effectDisplay[l_index].gameObject.SetActive(true);
                m_effectDisplay[l_index].Initialize(RunEffectManager.Instance.GetRunEffectDescription(itemData));
            }

            l_index++;
        }

        // Hides leftover entries. For example, with 5 pooled entries and 3 effects, indexes 3 and
        // 4 go inactive, which also keeps them out of the multiplier.
        for (; l_index < m_effectDisplay.Count; l_index++)
        {
            m_effectDisplay[l_index].gameObject.SetActive(false);

        }

        // Must run after the activation pass, because the multiplier filters entries on
        // activeSelf.
        UpdateRunEffectModifier();

        // Kept for OnClickNext, which starts this adventure.
        m_adventureInfo = adventure;
    }

    private void UpdateRunEffectModifier()
    {
        // The multiplier shows as a rounded percentage; 1.25 becomes "125%". Above 100 uses the
        // good colour, below uses the bad one. Only the shown entries count.
        double multiplier = System.Math.Round(CanvasGameOver.CalculateRunEffectModifier(m_effectDisplay.FindAll(e => e.gameObject.activeSelf)) * 100);
        if (multiplier > 100)
        {
            MultiplierText.color = CanvasGameOver.ColorGoodModifier;
        }
        else if (multiplier < 100)
        {
            MultiplierText.color = CanvasGameOver.ColorBadModifier;
        }
        else
        {
            MultiplierText.color = CanvasGameOver.ColorNeutralModifier;
        }

        MultiplierText.text = multiplier.ToString() + "%";
    }

    public void OnClickNext()
    {
        // Pops the top back action, which is the one Initialize registered when registerBack was
        // true, before starting the stored adventure.
        BackbtnManager.Instance.DePopBackAction();
        ChooseAdventureScene.StartAdventure(m_adventureInfo);
    }

    public void Close()
    {
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyClose()
    {
        this.gameObject.SetActive(false);
    }
}
