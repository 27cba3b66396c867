/*
 * Team-building screen where the player picks a starting composition before a run. Start fades in
 * and sets up run effects: fixed ones for hardcore, a selection canvas for a plain run. It then
 * offers up to three random unlocked compositions, loads the world background and plays menu
 * music. Picking a composition calls Play, which writes the run effects (and, in hardcore, a
 * random world) into the current RunSave, builds the heroes and loads the next scene. The back
 * button goes through BackbtnManager to ApplyBack, which either leaves the screen or reopens
 * run-effect selection.
 */
using com.pelnerix.dts;
using System.Collections.Generic;using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
public class TeamBuildingScene : MonoBehaviour {
    public HeroInformations Informations;

    public CanvasRunEffectSelection CanvasRunEffectSelection;
    [Header("References")]
    public GameObject PrefabBuyHero;
    public GameObject ContentParent;

    [Header("View")]
    public GameObject TeamViewRoot;
    public List<CompositionUI> Compositions;
    public CanvasGroup ArrowSelection;
    public Button StartButton;

    [Header("Choose")]
    [Space(5)]
    public GameObject ChoosePanel;
    public GameObject RandomPanel;
    public Transform CompositionParent;
    public CompositionUI CompositionPrefab;

    /// <summary>
    /// Play picks the hardcore world index from 0 to 3, because Random.Range with int arguments
    /// excludes this upper bound.
    /// </summary>
    public const int WORLD_COUNT_HARDCORE = 4;

    /// <summary>
    /// Run-effect indexes that Play passes to the current RunSave; they come from SetRunEffects or
    /// from the fixed hardcore entries.
    /// </summary>
    private List<int> m_runEffects = new List<int>();
    /// <summary>
    /// Stops InitalizeChoose from building the full composition list a second time.
    /// </summary>
    private bool compAdded = false;


    private CompositionInformation m_composition;
    private RectTransform m_arrow;
    public void Start() {
        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);
        InitializeRunEffects();
        Initalize();
        SetBackGround();

        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMenu,false,false,false);
    }
    private void InitializeRunEffects() {
        // Hardcore skips the selection canvas and uses fixed effects. A plain run with no
        // adventure opens the canvas instead and registers no back action here.
        if (PlayerGameplay.Instance.IsHardCore) {
            BackbtnManager.Instance.RegisterBackAction(ApplyBack);
            //creation of hardcore
            m_runEffects.Add(13);
            m_runEffects.Add(14);
            m_runEffects.Add(5);

        } else if(AdventureManager.Instance.CurrentAdventure==null){
            CanvasRunEffectSelection.SetLinkedScene(this);
            CanvasRunEffectSelection.gameObject.SetActive(true);
            CanvasRunEffectSelection.Initialize();
        }else {
            BackbtnManager.Instance.RegisterBackAction(ApplyBack);
        }
    }
    public void Initalize() {
        List<CompositionInformation> compositionAvailable = new List<CompositionInformation>();
        foreach(int id in PlayerGameplay.Instance.CompositionsUnlocked) {
            var composition = CompositionInformations.Instance.GetByID(id);
            if(composition != null && !composition.Locked) {
                compositionAvailable.Add(composition);
            }
        }
        // When nothing unlocked is usable, every free composition is offered; if there are no free
        // ones either, indexing the empty list throws.
        if(compositionAvailable.Count == 0) {
            foreach (var composition in CompositionInformations.Instance.CompositionInfos) {
                if(composition.Price == 0) {
                    compositionAvailable.Add(composition);
                }
            }
        }


        // Each pick is removed from the pool, so the three slots never show the same composition,
        // and slots with nothing left are hidden. Compositions needs at least three entries.
        CompositionInformation first = compositionAvailable[Random.Range(0, compositionAvailable.Count)];
        Compositions[0].Initialize(CompositionSelected, first);
        compositionAvailable.Remove(first);
        if (compositionAvailable.Count > 0) {
            CompositionInformation second = compositionAvailable[Random.Range(0, compositionAvailable.Count)];
            Compositions[1].Initialize(CompositionSelected, second);
            compositionAvailable.Remove(second);
        } else {
            Compositions[1].gameObject.SetActive(false);
        }
        if (compositionAvailable.Count > 0) {
            CompositionInformation third = compositionAvailable[Random.Range(0, compositionAvailable.Count)];
            Compositions[2].Initialize(CompositionSelected, third);
            compositionAvailable.Remove(third);
        } else {
            Compositions[2].gameObject.SetActive(false);
        }

        // Empties PlayerGameplay's hero list each time the choices are rolled.
        PlayerGameplay.Instance.Heroes.Clear();
    }

    /// <summary>
    /// Unlike Initalize, this shows every unlocked composition and has no free fallback, so this
    /// panel can be empty.
    /// </summary>
    public void InitalizeChoose() {

        List<CompositionInformation> compositionAvailable = new List<CompositionInformation>();
        foreach (int id in PlayerGameplay.Instance.CompositionsUnlocked) {
            var composition = CompositionInformations.Instance.GetByID(id);
            if (composition != null && !composition.Locked) {
                compositionAvailable.Add(composition);
            }
        }

        foreach(CompositionInformation c in compositionAvailable) {
            var comp = Instantiate(CompositionPrefab, CompositionParent);
            comp.Initialize(CompositionSelected, c);
        }
    }

    public void SetBackGround() {

        GameObject instance = null;

        if (AdventureManager.Instance.CurrentAdventure != null) {
            // The index is Worlds[0]*2-2, so world 1 uses entry 0 and world 3 uses entry 4.
            instance = Resources.Load("Environments/" + AdventureManager.Instance.ChapterBackground[AdventureManager.Instance.CurrentAdventure.Worlds[0] * 2 - 2]) as GameObject;
        } else {
            instance = Resources.Load("Environments/" + AdventureManager.Instance.ChapterBackground[0]) as GameObject;
        }
        instance = Instantiate(instance);
        instance.transform.localScale = Vector3.one * 5f;
    }
    private void CompositionSelected(CompositionInformation composition, Transform button) {
        m_composition = composition;
        Play();
    }

    public void ShowRunEffectSelection() {
        // Hardcore runs and adventures with seed -1 go straight to Play; every other case opens
        // the run-effect selection canvas.
        if (PlayerGameplay.Instance.IsHardCore) {
            //creation of hardcore
            m_runEffects.Add(13);
            m_runEffects.Add(14);
            m_runEffects.Add(5);
            Play();
        } else if(AdventureManager.Instance.CurrentAdventure!=null&&AdventureManager.Instance.CurrentAdventure.Seed==-1) {
            Play();
        } else {
            CanvasRunEffectSelection.SetLinkedScene(this);
            CanvasRunEffectSelection.gameObject.SetActive(true);
            CanvasRunEffectSelection.Initialize();
        }
    }



    public void Play() {
        // An existing RunSave is reused, and the run effects are added to it rather than replacing
        // what it holds.
        if (SaveManager.Instance.CurrentRunSave == null) {
            SaveManager.Instance.CurrentRunSave = new RunSave();
        }

        if (PlayerGameplay.Instance.IsHardCore) {
            SaveManager.Instance.CurrentRunSave.WorldIndex = Random.Range(0, WORLD_COUNT_HARDCORE);
        }

        SaveManager.Instance.CurrentRunSave.RunEffectIndexes.Add(m_runEffects);

        PlayerGameplay.Instance.SetComposition(m_composition);
        PlayerGameplay.Instance.InitializeHeroes();
        BackbtnManager.Instance.DePopBackAction();
        // Adventures with seed -1 go to PrepareAdventure; everything else, including hardcore,
        // continues to TeamBuildingLeader.
        if(AdventureManager.Instance.CurrentAdventure != null && AdventureManager.Instance.CurrentAdventure.Seed==-1) {
            GameTools.LoadScene("PrepareAdventure");
        } else {
            GameTools.LoadScene("TeamBuildingLeader");
        }
    }

    public void Back() {
        
        BackbtnManager.Instance.OnBack();
    }
    public void ApplyBack() {
        // The screen is left for hardcore, an open selection canvas or any adventure. Hardcore is
        // cleared, then the player returns to ChooseAdventure for a non-daily adventure with seed
        // -1, and to MainMenu otherwise. On a plain run with the canvas closed, back reopens the
        // canvas.
        if (PlayerGameplay.Instance.IsHardCore || CanvasRunEffectSelection.gameObject.activeSelf || AdventureManager.Instance.CurrentAdventure != null) {
            PlayerGameplay.Instance.IsHardCore = false;
            if (AdventureManager.Instance.CurrentAdventure != null && AdventureManager.Instance.CurrentAdventure.Seed == -1&& !AdventureManager.Instance.CurrentAdventure.DailyChallenge) {
                GameTools.LoadScene("ChooseAdventure");
            } else {
                GameTools.LoadScene("MainMenu");
            }
        } else {
            CanvasRunEffectSelection.gameObject.SetActive(true);
        }
    }

    public void SetRunEffects(List<int> runEffects) {
        // Stores the caller's list itself, not a copy.
        m_runEffects = runEffects;
    }

    public void OnClickSwitchModeSelection() {
        // Switching to the choose panel builds its list only once; switching back rolls new random
        // choices.
        if (RandomPanel.activeSelf) {
            if (!compAdded) {
                compAdded = true;
                InitalizeChoose();
            }
            RandomPanel.SetActive(false);
            ChoosePanel.SetActive(true);
        } else {
            Initalize();
            RandomPanel.SetActive(true);
            ChoosePanel.SetActive(false);
        }
    }
}
