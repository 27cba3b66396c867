/*
 * Test screen for picking exactly three hero classes. Start fills a fixed twelve-class order and
 * binds each class to the matching TestClassSelect slot. Clicks toggle classes in m_classSelected,
 * up to three, and the start button is enabled only at three. StartScriptedAdventure saves, resets
 * the run save, builds the team from the chosen classes and loads the leader team-building scene.
 */
using System.Collections.Generic;
using com.pelnerix.dts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestCanvasChooseClass : MonoBehaviour
{
    public TestClassSelect[] ClassSelectList;
    public Button ButtonStart;

    private List<HeroClass> m_classSelected = new List<HeroClass>();
    private List<HeroClass> m_orderedClassList = new List<HeroClass>();
    
    private void Start()
    {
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
    
    public void Initialize()
    {
        // Iterates the class list, not the slot array, so ClassSelectList needs at least twelve
        // entries; any extra slots stay uninitialized.
        for (int i = 0; i < m_orderedClassList.Count; i++)
        {
            ClassSelectList[i].Initialize(OnClassClick, m_orderedClassList[i]);
        }
    }

    internal void OnClassClick(HeroClass heroClass, TestClassSelect source)
    {
        if (m_classSelected.Contains(heroClass))
        {
            source.DeSelect();
            m_classSelected.Remove(heroClass);
        }
        else
        {
            // Adding is refused once three classes are chosen, while removing is always allowed,
            // so the count stays within 0 to 3.
            if (m_classSelected.Count == 3)
                return;
            
            source.Select();
            m_classSelected.Add(heroClass);
        }

        // Re-evaluated after every accepted toggle.
        ButtonStart.interactable = m_classSelected.Count == 3;
    }

    public void StartScriptedAdventure()
    {
        SaveManager.Instance.SaveGlobal();
        SaveManager.Instance.CurrentRunSave = new RunSave();
        
        // To put before the switch scene to avoid bug 
        // (the botton top of the stacks is the gameplay back action when you close the canvasChoose class)
        BackbtnManager.Instance.DePopBackAction();
        
        // ToArray keeps the click order of the selection.
        PlayerGameplay.Instance.SetComposition(new CompositionInformation(m_classSelected.ToArray()));
        PlayerGameplay.Instance.InitializeHeroes();
        SceneManager.LoadScene("TeamBuildingLeader");
    }

    public void Close()
    {
        
        // Closing only clears the test flag and destroys this canvas; the selection is discarded.
        PlayerGameplay.Instance.IsTest = false;
        Destroy(gameObject);
     
    }
}
