/*
 * Plays a one-time intro when the player's ShowIntro flag is set, then leaves the title menu or
 * the tutorial prompt on screen. Start builds lists of coroutines and end actions, and
 * CinematicRoutine plays the sprite-animation phases with their on-end routines, then the scripted
 * phases one after another. Scripted phases run as separate coroutines and report through the
 * shared flags m_scriptedPhasePlaying and m_canProceed, which the cinematic polls each frame.
 * NextPhase takes taps: it shows a hint, advances the title, or starts SkipRoutine, which stops
 * the cinematic and jumps to the final state. OnClickStartTuto sets up the first adventure and
 * loads MainGameplay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
* Called at the instantiation of the GameStartScreen prefab.
* Handles everything about the introduction of the game and its behaviour.
*/
public class GameStartScreen : MonoBehaviour
{
    /// <summary>
    /// Played in array order; RemoveBlackBands and SkipRoutine address indexes 0 and 1 directly, so
    /// at least two phases are required.
    /// </summary>
    [Header("Cinematic Phases")] [Space(5f)] public SpriteAnimation[] Phases;

    [Header("Title Elements")] [Space(5f)] public CanvasGroup TitlePanel;
    public CanvasGroup LogoTitle;
    public CanvasGroup TextContinue;
    public CanvasGroup BlackBandTitle;
    public GameObject Clickable;

    [Header("Menu Elements")]
    [Space(5f)]
    public CanvasGroup MenuPanel;
    public GameObject TutoCanvas;
    public ActorViewStandAlone KingView;
    public ActorViewStandAlone KingScrollView;
    public ActorViewStandAlone WarriorView;
    public GameObject KingScrollZoom;
    public CanvasGroup TutoClick;

    public CanvasGroup TapToContinue;

    public static GameStartScreen Instance;

    /// <summary>
    /// Kept so SkipRoutine can stop the running cinematic.
    /// </summary>
    private Coroutine m_cinematic;
    private bool m_clicked;
    private Vector3 m_kingPosition;
    private bool m_canSkip;
    private bool m_titleClick;
    /// <summary>
    /// ShowTitle resets this to 0 and then waits until NextPhase increments it.
    /// </summary>
    private int m_currentPhaseIndex;
    /// <summary>
    /// Set by CinematicRoutine before each scripted phase and cleared by the phase when it
    /// finishes; SkipRoutine clears it to cut KingAnim short.
    /// </summary>
    private bool m_scriptedPhasePlaying;
    /// <summary>
    /// KingAnim clears this while walking, so the cinematic keeps waiting even if
    /// m_scriptedPhasePlaying changes.
    /// </summary>
    private bool m_canProceed;
    private bool m_tapOnce;
    /// <summary>
    /// While false, a tap first shows the TapToContinue hint, and m_tapOnce marks the hint as
    /// showing.
    /// </summary>
    private bool m_tapSkipDiactivated;

    /// <summary>
    /// Entry i of m_onEndPhases runs after Phases[i], and entry i of m_onEndScriptedPhases runs
    /// after scripted phase i; each enumerator is created once, so it can run only once.
    /// </summary>
    List<IEnumerator> m_onEndPhases = new List<IEnumerator>();
    List<IEnumerator> m_scriptedPhases = new List<IEnumerator>();
    List<Action> m_onEndScriptedPhases = new List<Action>();
    private List<EventInstance> m_soundInstances;

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        
        Instance = this;
    }

    private void Start()
    {
        // Clearing the flag makes later loads of this screen deactivate it at once.
        if (!PlayerGameplay.Instance.ShowIntro)
        {
            gameObject.SetActive(false);
            return;
        }

        PlayerGameplay.Instance.ShowIntro = false;
        
        Initialize();

        m_cinematic = StartCoroutine(CinematicRoutine());
    }

    private void Initialize()
    {
        m_soundInstances = new List<EventInstance>();
        m_currentPhaseIndex = 0;
        m_onEndPhases.Clear();
        m_onEndPhases.Add(ShowTitle());
        m_scriptedPhases.Add(KingAnim());
        m_onEndScriptedPhases.Add(KingEnd);

        // At tutorial step 0 there are three scripted phases (king walk, scroll, black bands) and
        // two end actions; otherwise there are two phases and only KingEnd, so RemoveBlackBands
        // has no end action.
        if (PlayerGameplay.Instance.TutorialStep == 0)
        {
            m_scriptedPhases.Add(KingScrollAnim());
            m_onEndScriptedPhases.Add(KingScrollEnd);
        }
        else
        {
            TutoCanvas.SetActive(false);
        }

        m_scriptedPhases.Add(RemoveBlackBands());
        MenuPanel.alpha = 0f;
        // The king starts one unit left of his stored position, and KingAnim walks him back at 0.5
        // units per second, which takes about two seconds.
        m_kingPosition = KingView.transform.position;
        KingView.transform.position += new Vector3(-1f, 0f, 0f);
        MenuPanel.interactable = false;
        TapToContinue.alpha = 0f;
        
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    protected IEnumerator CinematicRoutine()
    {
        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMenu, false, false, false);
        SoundsManager.PlayMusic("event:/MUSIC/MUS_Intro_01", false, false, true);
        // Keeps other code from replacing the intro music until SkipRoutine sets this back to
        // true.
        SoundsManager.CanChangeMusic = false;
        m_soundInstances.Add(SoundsManager.PlaySound("event:/SFX/SplashScreen/SFX_Intro_Part1_01"));
        
        m_canSkip = true;

        for (var i = 0; i < Phases.Length; i++)
        {
            m_currentPhaseIndex = i;
            SetActivePhase(i);
            // Ends when the animation clears IsPlaying itself or SetEndPhase clears it.
            while (Phases[i].IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            if (i < m_onEndPhases.Count)
            {
                // Only phase 0 has an on-end routine, the title screen, which the cinematic waits
                // on in full.
                yield return m_onEndPhases[i];
            }
        }

        for (var i = 0; i < m_scriptedPhases.Count; i++)
        {
            m_scriptedPhasePlaying = true;
            m_canProceed = true;
            // The phase is started, not yielded, so this loop polls both flags and moves on only
            // when the phase has finished and m_canProceed is true.
            StartCoroutine(m_scriptedPhases[i]);
            while (m_scriptedPhasePlaying || !m_canProceed)
            {
                yield return new WaitForEndOfFrame();
            }

            if (i < m_onEndScriptedPhases.Count)
            {
                // For example, KingEnd snaps the king to the exact stored position after the walk.
                m_onEndScriptedPhases[i]();
            }

            m_scriptedPhasePlaying = false;
        }
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        gameObject.SetActive(false);
    }

    protected IEnumerator ShowTitle()
    {
        // The title blocks skipping, and m_titleClick makes the next tap advance the title instead
        // of skipping.
        m_canSkip = false;
        m_titleClick = true;
        m_tapSkipDiactivated = true;
        m_currentPhaseIndex = 0;
        TitlePanel.gameObject.SetActive(true);
        var logoYOffset = LogoTitle.transform.localPosition.y;
        LogoTitle.transform.localPosition += new Vector3(0, 10f, 0);

        // The band's alpha as set in the scene is kept as the target, and the band fades in from 0
        // to it.
        var surface = BlackBandTitle.alpha;
        BlackBandTitle.alpha = 0;
        LeanTween.alphaCanvas(BlackBandTitle, surface, 0.3f).setEaseOutSine();
        yield return new WaitForSeconds(0.2f);

        m_soundInstances.Add(SoundsManager.PlaySound("event:/SFX/SplashScreen/SFX_Splashscreen_KingCrusher_01"));
        LeanTween.alphaCanvas(LogoTitle, 1f, 0.3f).setEaseOutSine();
        LeanTween.moveLocalY(LogoTitle.gameObject, logoYOffset, 0.5f).setEaseOutSine();
        LeanTween.alphaCanvas(TextContinue, 1f, 0.2f).setEaseOutSine().setDelay(0.5f);
        yield return new WaitForSeconds(0.5f);

        // Released when NextPhase increments the index on the title tap.
        while (m_currentPhaseIndex == 0)
        {
            yield return new WaitForEndOfFrame();
        }

        m_canSkip = true;
        LeanTween.alphaCanvas(TitlePanel, 0, 0.4f);
        yield return new WaitForSeconds(0.4f);
    }

    protected IEnumerator ShowUI()
    {
        LeanTween.alphaCanvas(MenuPanel, 1, 0.4f);
        MenuPanel.interactable = true;
        yield return new WaitForSeconds(0.4f);
    }

    protected IEnumerator RemoveBlackBands()
    {
        // Scales the second phase object to 1.5 over 0.4 seconds before it is hidden.
        LeanTween.scale(Phases[1].gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.4f).setEaseInSine();
        yield return new WaitForSeconds(0.4f);

        // The menu fades in only once the tutorial is past step 0; at step 0 the tutorial canvas
        // stays in its place.
        if (PlayerGameplay.Instance.TutorialStep != 0)
        {
            yield return ShowUI();
        }

        m_scriptedPhasePlaying = false;
        Phases[1].gameObject.SetActive(false);
    }

    protected IEnumerator KingAnim()
    {
        m_canProceed = false;
        KingView.SetState("WalkCycle");

        // At 60 frames per second each frame moves about 0.0083 units, so the one-unit offset
        // takes roughly 120 frames; the loop also exits when a skip clears the playing flag.
        while (m_kingPosition.x - KingView.transform.position.x > 0.01f && m_scriptedPhasePlaying)
        {
            var distToTravel = 0.5f * Time.deltaTime;
            KingView.transform.position += new Vector3(distToTravel, 0f, 0f);

            // A step that lands past the target is corrected by KingEnd snapping to the stored
            // position.
            if (m_kingPosition.x - KingView.transform.position.x < 0.01f)
            {
                KingEnd();
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        // From here the cinematic waits only on m_scriptedPhasePlaying, through the one-second
        // jump.
        m_canProceed = true;
        // No jump is played if a skip already stopped the phase.
        if (m_scriptedPhasePlaying)
        {
            KingView.SetState("Idle");
            KingView.PlayAction("Jump");
            yield return new WaitForSeconds(1f);
        }

        m_scriptedPhasePlaying = false;
    }

    protected void KingEnd()
    {
        KingView.transform.position = m_kingPosition;
        KingView.EndAction();
        KingView.SetState("Idle");
    }

    protected IEnumerator KingScrollAnim()
    {
        TutoCanvas.SetActive(true);

        // Checked again because SkipRoutine also calls this routine directly.
        if (PlayerGameplay.Instance.TutorialStep == 0)
        {
            WarriorView.gameObject.SetActive(true);
            LeanTween.moveLocalY(WarriorView.gameObject, -.4f, 1.0f);
            yield return new WaitForSeconds(1f);

            KingScrollView.SetState("IdleFull");
            KingScrollView.PlayAction("OpenScroll");
            m_soundInstances.Add(SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Wanted_apparition_01"));
            yield return new WaitForSeconds(0.25f);

            KingScrollZoom.SetActive(true);
            // The zoom is made fully transparent first so the fade always starts from zero.
            KingScrollZoom.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            LeanTween.alpha(KingScrollZoom, 1, 0.3f).setEaseOutSine();
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            TutoCanvas.SetActive(false);
        }

        m_scriptedPhasePlaying = false;
    }

    /// <summary>
    /// Sets the final tutorial state whether or not the scroll animation finished, and makes
    /// TutoClick clickable.
    /// </summary>
    protected void KingScrollEnd()
    {
        KingScrollView.gameObject.SetActive(false);
        KingScrollZoom.SetActive(true);
        WarriorView.transform.SetLocalY(-.4f);
        TutoClick.interactable = true;
        TutoClick.blocksRaycasts = true;
        LeanTween.alphaCanvas(TutoClick, 1f, 0.2f);
    }

    protected void SetEndPhase(int index)
    {
        // SkipRoutine increments the index before calling this, so an index past the end is
        // ignored.
        if (index >= Phases.Length)
        {
            return;
        }

        Phases[index].IsPlaying = false;
        // Shows the last sprite, which freezes the phase on its final frame.
        Phases[index].SetSprite(Phases[index].Sprites.Length - 1);
    }

    protected void SetActivePhase(int activePhase)
    {
        if (activePhase >= Phases.Length)
        {
            return;
        }

        for (var i = 0; i < Phases.Length; i++)
        {
            // Only one phase object is active at a time.
            Phases[i].gameObject.SetActive(i == activePhase);
        }

        Phases[activePhase].IsPlaying = true;
    }

    public void NextPhase()
    {
        Debug.Log("Lin Carter1");
        // The first tap only fades in the hint; CloseTapToContinue clears m_tapOnce about 1.25
        // seconds later, and a second tap within that time falls through and skips.
        if (!m_tapSkipDiactivated && !m_tapOnce)
        {
            m_tapOnce = true;
            LeanTween.alphaCanvas(TapToContinue, 2, 0.25f);
            StartCoroutine(CloseTapToContinue());
            Debug.Log("Lin Carter2");
            return;
        }
        
        // Advancing the index releases ShowTitle's wait, and turning the hint back on means the
        // next tap shows the hint again first.
        if (m_titleClick)
        {
            m_tapSkipDiactivated = false;
            m_currentPhaseIndex++;
            m_titleClick = false;
            m_soundInstances.Add(SoundsManager.PlaySound("event:/SFX/SplashScreen/SFX_Intro_Part2_02"));
            Debug.Log("Lin Carter3");
        }

        // m_canSkip is still false right after the title tap, since ShowTitle sets it back to true
        // only on a later frame, so the same tap does not also skip.
        if (!m_canSkip)
        {
            Debug.Log("Lin Carter4");
            return;
        }

        m_titleClick = false;
        // Blocks further skip requests while SkipRoutine runs.
        m_canSkip = false;
        StartCoroutine(SkipRoutine());
        Debug.Log("Lin Carter5");
    }

    private IEnumerator CloseTapToContinue()
    {
        yield return new WaitForSeconds(1);
        LeanTween.alphaCanvas(TapToContinue, 0, 0.25f);
        yield return new WaitForSeconds(0.25f);
        m_tapOnce = false;
    }

    private IEnumerator SkipRoutine()
    {
        // The main cinematic is stopped first so its loops cannot run the scripted phases again
        // alongside this routine, nor end by deactivating this object during the fade.
        StopCoroutine(m_cinematic);
        SoundsManager.CanChangeMusic = true;
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMenu, false, false, false);
        foreach (var instance in m_soundInstances)
        {
            // Every tracked intro sound is stopped with its fade-out.
            instance.stop(STOP_MODE.ALLOWFADEOUT);
        }
        // The fade hides the jump to the final state.
        CanvasLoading.Instance.Fade(0.2f);
        yield return new WaitForSeconds(0.2f);

        CanvasLoading.Instance.UnFade(0.2f);

        // If the skip comes during phase 0, the index becomes 1 and Phases[1] is frozen on its
        // last frame before both phases are hidden.
        m_currentPhaseIndex++;
        // Makes a running KingAnim loop exit without playing the jump.
        m_scriptedPhasePlaying = false;
        SetEndPhase(m_currentPhaseIndex);
        Phases[0].gameObject.SetActive(false);
        Phases[1].gameObject.SetActive(false);
        TitlePanel.gameObject.SetActive(false);
        KingEnd();
        // Runs the black-band removal directly, which also shows the menu when the tutorial is
        // past step 0.
        yield return StartCoroutine(RemoveBlackBands());
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        if (PlayerGameplay.Instance.TutorialStep == 0)
        {
            yield return KingScrollAnim();
            KingScrollEnd();
        }
        else
        {
            TutoCanvas.SetActive(false);
            Clickable.SetActive(false);
            TutoClick.gameObject.SetActive(false);
        }

        gameObject.SetActive(false);
    }

    public void OnClickStartTuto()
    {
        // Ignores repeated clicks so the tutorial starts only once.
        if (m_clicked)
        {
            return;
        }

        m_clicked = true;
        // Run on MainMenuScene's object because this object is deactivated at the end of the
        // intro, and Unity stops coroutines on inactive objects.
        MainMenuScene.Instance.StartCoroutine(StartTutorialRoutine());
    }

    private IEnumerator StartTutorialRoutine()
    {
        WarriorView.PlayAction("Ulti");
        SoundsManager.PlaySound("event:/SFX/Player/Soldier/SFX_LongLiveTheKing_01");
        LeanTween.alpha(KingScrollZoom, 0, 0.4f).setEaseOutSine();
        TutoClick.interactable = false;
        TutoClick.blocksRaycasts = false;

        LeanTween.alphaCanvas(TutoClick, 0f, 0.3f);

        yield return new WaitForSeconds(0.94f);
        LeanTween.moveLocalY(WarriorView.gameObject, -1.2f, 1.0f);
        yield return new WaitForSeconds(0.5f);

        CanvasLoading.Instance.Fade(0.2f);
        yield return new WaitForSeconds(0.2f);
        StartScene();
    }

    private void StartScene()
    {
        var adventureInformation = AdventureManager.Instance.Adventures[0];
        AdventureManager.Instance.CurrentAdventure = adventureInformation;
        SaveManager.Instance.SaveGlobal();
        SaveManager.Instance.CurrentRunSave = new com.pelnerix.dts.RunSave();
        // The adventure's first world number is stored minus one, so a first world of 1 gives
        // WorldIndex 0.
        SaveManager.Instance.CurrentRunSave.WorldIndex = adventureInformation.Worlds[0] - 1;
        SaveManager.Instance.CurrentRunSave.WorldDifficulty = adventureInformation.WorldDifficulty;
        SaveManager.Instance.CurrentRunSave.ItemsPowerPool = adventureInformation.ItemsPowerPool;
        foreach (var effect in adventureInformation.RunEffects)
        {
            SaveManager.Instance.CurrentRunSave.RunEffectIndexes.Add((int)effect);
        }

        // A back action is popped before the gameplay scene is loaded.
        BackbtnManager.Instance.DePopBackAction();
        PlayerGameplay.Instance.SetComposition(adventureInformation.Composition);
        PlayerGameplay.Instance.InitializeHeroes();

        SceneManager.LoadScene("MainGameplay");
    }
}
