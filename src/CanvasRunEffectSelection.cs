/*
 * Lets the player choose from the unlocked run effects before a team-building run, and shows the
 * resulting multiplier. Initialize registers ApplyClose as the back action, destroys any previous
 * entries and creates one entry per unlocked effect ID, each linked to this canvas through
 * SetLinkedScene(this). AddRunEffect and RemoveRunEffect keep the list of chosen IDs and the
 * multiplier text in step. OnClickNext hands that list to the TeamBuildingScene given through
 * SetLinkedScene, then registers the scene's ApplyBack as the new back action.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasRunEffectSelection : MonoBehaviour
{
    public Transform ContentParent;
    public GameObject RunDescriptionPrefab;

    public TextMeshProUGUI MultiplierText;

    private TeamBuildingScene m_scene;

    private List<RunEffectDescriptionUI> m_effectDisplay = new List<RunEffectDescriptionUI>();
    /// <summary>
    /// Chosen effect IDs. Initialize does not clear this list, so choices persist when the entries
    /// are rebuilt.
    /// </summary>
    private List<int> m_runEffects = new List<int>();

    public void Initialize()
    {
        BackbtnManager.Instance.RegisterBackAction(ApplyClose);

        foreach(RunEffectDescriptionUI effect in m_effectDisplay)
        {
            Destroy(effect.gameObject);
        }

        m_effectDisplay.Clear();

        foreach(int id in PlayerGameplay.Instance.RunEffectsUnlocked)
        {
            RunEffectDescriptionUI itemContent = Instantiate(RunDescriptionPrefab, ContentParent).GetComponent<RunEffectDescriptionUI>();
            itemContent.SetLinkedScene(this);
            itemContent.Initialize(RunEffectManager.Instance.GetRunEffectDescription((RunEffectType)id));
            m_effectDisplay.Add(itemContent);
        }

        UpdateRunEffectModifier();
    }

    private void UpdateRunEffectModifier()
    {
        // Same rounding and colour rule as the adventure view, but fed the chosen ID list rather
        // than the visible entries.
        double multiplier = Math.Round(CanvasGameOver.CalculateRunEffectModifier(m_runEffects) * 100);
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

    public void AddRunEffect(int value)
    {
        // No duplicate check, so adding the same ID twice stores it twice.
        m_runEffects.Add(value);
        UpdateRunEffectModifier();
    }

    public void RemoveRunEffect(int value)
    {
        // An ID that is not in the list is ignored and the text is not refreshed. List.Remove
        // drops only the first match, so an ID added twice needs two removals.
        if (!m_runEffects.Contains(value))
        {
            return;
        }

        m_runEffects.Remove(value);

        UpdateRunEffectModifier();
    }

    public void SetLinkedScene(TeamBuildingScene scene)
    {
        m_scene = scene;
    }

    public void OnClickNext()
    {
        // Needs SetLinkedScene to have been called first, since m_scene is used without a check.
        m_scene.SetRunEffects(m_runEffects);
        BackbtnManager.Instance.RegisterBackAction(m_scene.ApplyBack);
        this.gameObject.SetActive(false);
    }

    public void Close()
    {
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyClose()
    {
        // Going back from this canvas is delegated to the scene's ApplyBack rather than hiding the
        // canvas here.
        m_scene.ApplyBack();
    }
}
