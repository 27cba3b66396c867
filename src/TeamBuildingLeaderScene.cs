/*
 * Runs the leader selection screen shown before a run. It builds a card for every unlocked leader,
 * sorted so leaders of classes in the team composition come first. The player can pick at most one
 * leader per class into slots ordered like the composition. Cards from Initialize and the slot
 * cards both call OnLeaderSelected, which keeps m_selectedLeaders and slot visibility in step.
 * Play asks for confirmation when nothing is picked; PlayInternal then copies the picks into the
 * run save and composition and loads gameplay. Back returns to the scene chosen in Initialize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TeamBuildingLeaderScene : MonoBehaviour
{
    /// <summary>
    /// Back targets: SceneNameAdventure when an adventure is running, SceneNameClassic otherwise.
    /// </summary>
    public string SceneNameAdventure = "PrepareAdventure";
    public string SceneNameClassic = "TeamBuilding";

    public Transform ParentLeaders;
    public GameObject PrefabLeaderCard;
    public GameObject PrefabLootLeaderInfo;
    public LeaderInformationsUI[] SelectedLeaders;
    public GameObject[] NoLeaderSelected;
    public GameObject ParentNoLeader;
    public Image[] ImageClassCompositions;
    public Sprite[] RaritySprites;
    public GameObject PrefabShopCanvas;
    public Button SummonButton;

    /// <summary>
    /// Leader cards currently picked, with at most one per hero class.
    /// </summary>
    private List<LeaderInformationsUI> m_selectedLeaders = new List<LeaderInformationsUI>();
    private List<GameObject> m_leaderCards = new List<GameObject>();
    private List<com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> m_leadersSelected = new List<com.pelnerix.dts.GlobalSave.Types.LeaderGenerated>();

    /// <summary>
    /// Number of unlocked leaders whose class is in the composition, meaning they can be picked at
    /// all. Play asks for confirmation only when this is above zero.
    /// </summary>
    private int m_countAvailable;
    private bool m_isTutorial;
    private GameObject m_handTuto;
    private CanvasTutoMessage m_guardText;
    private string m_sceneName;
    
    void Start()
    {
        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);

        BackbtnManager.Instance.RegisterBackAction(ApplyBack);
        // Slot i shows composition class i, so ImageClassCompositions needs an entry for each
        // class.
        for (int i = 0; i < PlayerGameplay.Instance.Composition.Classes.Length; i++)
        {
            ImageClassCompositions[i].sprite = HeroInformations.Instance.GetDefaultSprite(PlayerGameplay.Instance.Composition.Classes[i]);
        }

        foreach(var select in SelectedLeaders)
        {
            select.gameObject.SetActive(false);
        }
        Initialize();
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMenu);
    }

    public void Initialize()
    {
        m_isTutorial = PlayerGameplay.Instance.TutorialStep == 3;
        ClearSelected();
        // Destroys cards from an earlier call, so Initialize can run again without duplicating
        // them.
        if(m_leaderCards.Count > 0)
        {
            for(int i = m_leaderCards.Count - 1; i >= 0; i--)
            {
                Destroy(m_leaderCards[i]);
            }
        }
        m_leaderCards.Clear();
        
        if (AdventureManager.Instance == null || AdventureManager.Instance.CurrentAdventure == null)
        {
            m_sceneName = SceneNameClassic;
        }
        else
        {
            m_sceneName = SceneNameAdventure;
        }
        // Sort reorders the list returned by LeadersUnlocked in place, using LeaderDataSorter.
        var sortedList = PlayerGameplay.Instance.LeadersUnlocked;
        sortedList.Sort(new LeaderDataSorter());
        m_countAvailable = 0;
        foreach (var leader in sortedList)
        {
            GameObject goCard = Instantiate(PrefabLeaderCard,ParentLeaders.transform.position, Quaternion.identity, ParentLeaders);
            m_leaderCards.Add(goCard);
            LeaderInformationsUI leaderInfo = goCard.GetComponent<LeaderInformationsUI>();
            leaderInfo.Initialize(this, leader,OnLeaderSelected);
            // Leaders whose class is not in the composition still get a card, but it cannot be
            // picked.
            leaderInfo.CanBeSelected(IsClassAvailable(leader.HeroClass));
            if (IsClassAvailable(leader.HeroClass))
                m_countAvailable++;
        }

        ParentNoLeader.SetActive(false);
        foreach (GameObject noLeader in NoLeaderSelected)
        {
            noLeader.SetActive(true);
        }
        foreach (LeaderInformationsUI leaderInfo in SelectedLeaders)
        {
            leaderInfo.gameObject.SetActive(false);
        }

        if (m_isTutorial)
        {
            m_guardText = TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_SELECT_LEADER"), GuardExpression.Pointing, false);
            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            // The hand pointer is parented to the first card, which after sorting is a pickable
            // leader if one exists; the tutorial needs at least one unlocked leader.
            m_handTuto.transform.SetParent(m_leaderCards[0].transform, false);
            m_handTuto.transform.localPosition = new Vector3(42, -8f, 0);
            GraphicsTool.DarkenUI(SummonButton.gameObject);
            SummonButton.interactable = false;
        }
        SetBackGround();
    }

    private void ClearSelected()
    {
        foreach (var leader in m_selectedLeaders)
        {
            leader.UnSelect();
        }
        m_selectedLeaders.Clear();
        // Works on three slots, so SelectedLeaders and NoLeaderSelected must each have at least
        // three entries.
        for (int i = 0; i < 3; i++)
        {
            SelectedLeaders[i].gameObject.SetActive(false);
            NoLeaderSelected[i].gameObject.SetActive(true);
        }
    }

    public void SetBackGround()
    {
        GameObject env = null;
        // With no AdventureManager, no environment is created at all.
        if (AdventureManager.Instance == null)
            return;
        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            // Uses the same mapping as the preparation screen: world n reads ChapterBackground[2n
            // - 2], so world 2 reads index 2. Without an adventure, entry 0 is used.
            env = Resources.Load($"Environments/{AdventureManager.Instance.ChapterBackground[AdventureManager.Instance.CurrentAdventure.Worlds[0] * 2 - 2]}") as GameObject;
        }
        else
        {
            env = Resources.Load($"Environments/{AdventureManager.Instance.ChapterBackground[0]}") as GameObject;
        }
        env = Instantiate(env);
        env.transform.localScale = Vector3.one * 5;
    }

    private bool IsClassAvailable(HeroClass heroClass)
    {
        foreach (var cl in PlayerGameplay.Instance.Composition.Classes)
        {
            if (cl == heroClass)
                return true;
        }
        return false;
    }

    public void OnLeaderSelected(LeaderInformationsUI leaderUI)
    {
        var index = 0;
        // index is the position of the leader's class in the composition and selects its slot.
        // current is null for classes outside the composition, whose cards Initialize marks as not
        // selectable.
        var current = this.GetSelectedLeaderUI(leaderUI.LeaderDatas.HeroClass, out index);
        // In the tutorial, a pick removes the hand and message, moves the tutorial to step 4 and
        // unlocks the summon button.
        if (m_isTutorial && m_guardText != null)
        {
            Destroy(m_handTuto);
            m_guardText.Hide();
            PlayerGameplay.Instance.SetTutorialStep(4);
            GraphicsTool.LightenUI(SummonButton.gameObject);
            SummonButton.interactable = true;
        }

        // Picking an already picked leader unpicks it and shows the slot's empty placeholder
        // again.
        if (m_selectedLeaders.Contains(leaderUI))
        {
            m_selectedLeaders.Remove(leaderUI);
            leaderUI.UnSelect();
            NoLeaderSelected[index].SetActive(true);
            current.gameObject.SetActive(false);
        }
        else
        {
            // Picking another leader of a class that is already covered replaces the old one. For
            // example, with leader A of class X picked, picking leader B of class X unselects A,
            // removes it and adds B, so the slot shows B.
            int alreadySelect = -1;
            foreach (var selected in m_selectedLeaders)
            {
                if (selected.LeaderDatas.HeroClass == leaderUI.LeaderDatas.HeroClass)
                {
                    selected.UnSelect();
                    alreadySelect = m_selectedLeaders.IndexOf(selected);
                }
            }
            if (alreadySelect >= 0)
                m_selectedLeaders.RemoveAt(alreadySelect);
            m_selectedLeaders.Add(leaderUI);
            NoLeaderSelected[index].SetActive(false);
            current.gameObject.SetActive(true);

            current.Initialize(this, leaderUI.LeaderDatas,OnLeaderSelected);
        }
        // Creates a composition and initializes the heroes when none is set.
        if (PlayerGameplay.Instance.Composition == null)
        {
            PlayerGameplay.Instance.SetComposition(new CompositionInformation());
            PlayerGameplay.Instance.InitializeHeroes();
        }
    }

    /// <summary>
    /// Returns the slot for a class by its position in the composition: for classes [X, Y, Z] and
    /// class Z, index is 2 and SelectedLeaders[2] is returned. When the class is absent, index ends
    /// at the class count and null is returned.
    /// </summary>
    private LeaderInformationsUI GetSelectedLeaderUI(HeroClass heroClass, out int index)
    {
        index = 0;
        foreach (var classe in PlayerGameplay.Instance.Composition.Classes)
        {
            if (classe == heroClass)
                return SelectedLeaders[index];
            index++;
        }
        return null;
    }

    public void Play()
    {
        if (m_countAvailable > 0)
        {
            // Despite its name, fullTeam becomes true as soon as any slot is active.
            bool fullTeam = false;
            foreach (var leader in this.SelectedLeaders)
            {
                if (leader.gameObject.activeSelf)
                {
                    fullTeam = true;
                }
            }
            // When leaders could be picked but none is, the player is asked to confirm, and
            // PlayInternal runs only as the panel's callback. With no selectable leaders, play
            // starts directly.
            if (!fullTeam)
            {
                MainMenuScene.ShowConfirmationPanel("NO_LEADER_SELECTED", true, this.PlayInternal);
                return;
            }
        }

        this.PlayInternal();
    }

    private void PlayInternal()
    {
        if (SaveManager.Instance != null)
        {
            // Run leaders are rebuilt from the picks: each is converted to save data, added to the
            // composition's leader list and to the run save, then set to full life.
            SaveManager.Instance.CurrentRunSave.Leaders.Clear();
            foreach (var leader in this.m_selectedLeaders)
            {
                if(leader.LeaderDatas != null)
                {
                    m_leadersSelected.Add(leader.LeaderDatas.ToData());
                    PlayerGameplay.Instance.Composition.LeaderDatas.Add(leader.LeaderDatas);
                }
            }
            foreach (var leader in m_leadersSelected)
            {
                SaveManager.Instance.CurrentRunSave.Leaders.Add(leader);
            }
            foreach (var test in SaveManager.Instance.CurrentRunSave.Leaders)
            {
                test.Life = test.LifeMax;
            }
            //remove selected leader class from hero list (headquarter)
            for (int i = 0; i < SaveManager.Instance.CurrentRunSave.Leaders.Count; i++)
            {
                // Scans heroes from the end and removes only the first match, so for heroes [X, Y,
                // X] and a leader of class X, the hero at index 2 is removed.
                for (int j = SaveManager.Instance.CurrentRunSave.Heroes.Count - 1; j >= 0; j--)
                {
                    if (SaveManager.Instance.CurrentRunSave.Heroes[j].ClassType == SaveManager.Instance.CurrentRunSave.Leaders[i].HeroClass)
                    {
                        SaveManager.Instance.CurrentRunSave.Heroes.RemoveAt(j);
                        break;
                    }
                }
            }
        }
        if (AchievementsManager.Instance != null)
        {
            AchievementsManager.Instance.ResetAchievements();
        }
        BackbtnManager.Instance.DePopBackAction();
        AnalyticsTool.StartMode(GetCurrentModeName());

        GameTools.LoadScene("MainGameplay");


    }

    /// <summary>
    /// Returns Daily or Adventure when an adventure is set, depending on its DailyChallenge flag;
    /// otherwise returns Hardcore or Classic.
    /// </summary>
    private string GetCurrentModeName()
    {
        string res = "Classic";
        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            if (!AdventureManager.Instance.CurrentAdventure.DailyChallenge)
                res = "Adventure";
            else
                res = "Daily";
        }
        else if (PlayerGameplay.Instance.IsHardCore)
        {
            res = "Hardcore";
        }
        return res;
    }

    public void OnClickShop()
    {
        // Opens a shop linked back to this scene, with false passed to ShowSummon.
        ShopCanvas shop = Instantiate(PrefabShopCanvas).GetComponent<ShopCanvas>();
        shop.SetLeaderSelectScene(this);
        shop.Initialize();
        shop.ShowSummon(false);
    }


    public void Back()
    {

        // Goes through BackbtnManager, where ApplyBack was registered in Start.
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyBack()
    {
        if (SaveManager.Instance != null)
        {
            // Discards any leaders already written to the run save before going back.
            SaveManager.Instance.CurrentRunSave.Leaders.Clear();
        }
        GameTools.LoadScene(m_sceneName);
    }

    /// <summary>
    /// Orders leaders by class in the composition first, then higher rarity, then ascending hero
    /// class, then higher XP; comparing y before x gives the descending orders. It keeps its own
    /// IsClassAvailable because the nested class has no instance of the scene to call.
    /// </summary>
    private class LeaderDataSorter : IComparer<LeaderInstance>
    {
        public int Compare(LeaderInstance x, LeaderInstance y)
        {
            int res = IsClassAvailable(y.HeroClass).CompareTo(IsClassAvailable(x.HeroClass));
            if (res == 0)
            {
                res = LeaderInformations.Instance.GetRarity(y).CompareTo(LeaderInformations.Instance.GetRarity(x));
                if (res == 0)
                {
                    res = x.HeroClass.CompareTo(y.HeroClass);
                    if (res == 0)
                    {
                        res = y.XP.CompareTo(x.XP);
                    }
                }
            }
            return res;
        }

        private bool IsClassAvailable(HeroClass heroClass)
        {
            foreach (var cl in PlayerGameplay.Instance.Composition.Classes)
            {
                if (cl == heroClass)
                    return true;
            }
            return false;
        }
    }
}
