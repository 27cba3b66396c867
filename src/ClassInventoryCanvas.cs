/*
 * Leader inventory screen that lists twelve hero classes in a fixed order, one ClassDisplayUI per
 * slot. Start sets the translated titles, builds the order, gives each slot OnClassClick as its
 * callback and clears the player's NewLeader collection. Clicking a class, or stepping with
 * NextClass and PreviousClass, hides this canvas and shows one LeaderInventoryCanvas page. That
 * page is created on first use and reused afterwards. ApplyClose refreshes the main menu heroes
 * and pastilles and destroys the canvas.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ClassInventoryCanvas : MonoBehaviour
{
    public GameObject ClassPagePrefab;
    public TextMeshProUGUI TextTile;
    public TextMeshProUGUI TextReturn;

    public ClassDisplayUI[] ClassDisplayList;

    LeaderInventoryCanvas m_leaderInventory;
    int m_currentClassIndex = 0;
    List<HeroClass> m_orderedClassList = new List<HeroClass>();

    void Start()
    {
        TranslationBase.SetText(TextTile, "LEADER_INVENTORY_TITLE");
        TranslationBase.SetText(TextReturn, "RETURN");

        m_orderedClassList.Clear();
        m_orderedClassList.Add(HeroClass.Warrior);
        m_orderedClassList.Add(HeroClass.FireMagician);
        m_orderedClassList.Add(HeroClass.Archer);
        m_orderedClassList.Add(HeroClass.Healer);
        m_orderedClassList.Add(HeroClass.Barbarian);
        m_orderedClassList.Add(HeroClass.Merchant);
        m_orderedClassList.Add(HeroClass.Bard);
        m_orderedClassList.Add(HeroClass.Ninja);
        m_orderedClassList.Add(HeroClass.Peasant);
        m_orderedClassList.Add(HeroClass.ManaHealer);
        m_orderedClassList.Add(HeroClass.Necromancer);
        m_orderedClassList.Add(HeroClass.Vampyr);

        Initialize();
    }

    /// <summary>
    /// The index runs over the class list, so ClassDisplayList needs at least as many entries as
    /// there are classes (twelve after Start).
    /// </summary>
    public void Initialize()
    {
        for (int it = 0; it < m_orderedClassList.Count; it++)
        {
            ClassDisplayList[it].Initialize(OnClassClick, m_orderedClassList[it]);
        }

        if (PlayerGameplay.Instance.NewLeader != null)
            PlayerGameplay.Instance.NewLeader.Clear();
    }

    internal void OnClassClick(HeroClass heroClass)
    {
        m_currentClassIndex = m_orderedClassList.IndexOf(heroClass);

        if (m_leaderInventory == null)
        {
            GameObject pageClassObject = Instantiate(ClassPagePrefab);
            m_leaderInventory = pageClassObject.GetComponent<LeaderInventoryCanvas>();
            // The back action is registered only when the page is first created, which matches the
            // single reused page instance.
            BackbtnManager.Instance.RegisterBackAction(m_leaderInventory.ApplyClose);
        }

        m_leaderInventory.Initialize(heroClass, this);
        gameObject.SetActive(false);
    }

    internal void NextClass()
    {
        m_currentClassIndex++;
        // Wraps around: from the last class (index 11) it returns to index 0. PreviousClass
        // mirrors this, going from 0 to 11.
        if (m_currentClassIndex >= m_orderedClassList.Count)
        {
            m_currentClassIndex = 0;
        }

        OnClassClick(m_orderedClassList[m_currentClassIndex]);
    }

    internal void PreviousClass()
    {
        m_currentClassIndex--;
        if (m_currentClassIndex < 0)
        {
            m_currentClassIndex = m_orderedClassList.Count - 1;
        }

        OnClassClick(m_orderedClassList[m_currentClassIndex]);
    }

    public void Close()
    {
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyClose()
    {
        if (MainMenuScene.Instance != null)
            MainMenuScene.Instance.HeroDisplay.UpdateHeroes();
        Destroy(gameObject);
        MainMenuScene.Instance.RefreshPastille();
    }
}
