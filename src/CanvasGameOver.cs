/*
 * Runs the end-of-run screen as a chain of coroutines. Open fades the screen in and, on a victory,
 * plays the win banner. If an adventure was won, the achievements panel comes first and
 * ClickAchievements moves on to the gem count; otherwise the gem count (ShowGemsWon) starts at
 * once. ClickNextGems then moves to the leader XP panel (TransitionGemLeader, then ShowXPWon), and
 * ClickNextLeader saves and loads the next scene. The coroutines share the list of encounter
 * icons, a speed factor that button clicks lower to shorten the waits, and the flags m_gemsAnim
 * and m_XPAnim, which decide whether a click speeds things up or moves on.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasGameOver : MonoBehaviour
{
    public static Color32 ColorGoodModifier = Color.green;
    /// <summary>
    /// Expression-bodied, so each read builds a new orange Color32, unlike the two colors beside
    /// it, which are static fields.
    /// </summary>
    public static Color32 ColorBadModifier => new Color32(240, 100, 20, 255);
    public static Color32 ColorNeutralModifier = Color.white;
    public TMPro.TextMeshProUGUI TextGem;

    public Transform EnemiesListParent;
    /// <summary>
    /// One entry per run encounter, filled by ShowGemsWon and reused by AddGem, AddXp and
    /// DoubleGemsVideoSuccess; never cleared here, so a second ShowGemsWon pass would append
    /// duplicates.
    /// </summary>
    private List<EncounterUI> m_encounterUI = new List<EncounterUI>();
    public GameObject PrefabLittleGem, PrefabXP;

    public Image ImageGems;
    public GameObject ParentPanelAchievements, ParentPanelGems, ParentPanelLeader;
    public Transform ParentGemsXP;

    public GameObject PrefabMobPhysic;

    public List<LeaderXPUpgradeUI> LeadersUI;

    public Button ButtonDoubleGems, ButtonDoubleXP;
    public CanvasGroup ImageWin, ImageLose;
    public ActorViewUIStandAlone ImageWinShine;

    public CanvasGroup GameOverScreen;
    public GameObject Root;

    [Header("NewAnim")]
    [Space(5)]
    public GameObject MobIconPrefab;

    public Sprite IconMob;
    public Sprite IconBoss;

    public float Space = 15;
    public float SpaceY = 30;

    public CanvasGroup ScrollPanel, GemButtons, GemVisual, LeaderButtons;

    private bool m_victory;

    /// <summary>
    /// m_gemsWon is the displayed total: it is seeded with the achievement gems and has the
    /// encounter gems added once counting ends; m_animationsRunning counts AddGem coroutines still
    /// in flight.
    /// </summary>
    private int m_gemsWonEncounters, m_animationsRunning, m_gemsWonAchievements, m_gemsWon;
    /// <summary>
    /// Scales every animation wait; 1 is normal speed, and the click handlers set 0.2 so waits run
    /// five times shorter.
    /// </summary>
    private float m_speedFactor = 1;

    /// <summary>
    /// Set while the gem or XP sequence is playing; the click handlers check them to decide between
    /// speeding up and advancing.
    /// </summary>
    private bool m_XPAnim, m_gemsAnim;
    private float m_gemModifier;

    private List<LeaderInstance> m_leaderInstances;

    private GameEndAchievements m_achievements;

    private GameObject m_gameObject;
    private GameObject m_obj;

    /// <summary>
    /// Hides the existing label under the Next button and adds a new UI Text in its place, using
    /// the first font the OS reports and a size of 100 with horizontal overflow so the text is not
    /// wrapped.
    /// </summary>
    private void Awake()
    {
        Debug.Log("张三1");
        GameObject obj = gameObject.transform.Find("SafeArea/GameOver/Root/ParentAchievement/Next_Button/Text_Next").gameObject;
        obj.SetActive(false);
        m_obj = new GameObject();
        m_obj.transform.SetParent(gameObject.transform.Find("SafeArea/GameOver/Root/ParentAchievement/Next_Button"));
        m_obj.transform.localPosition = new Vector3(0, 0, 0);
        Text mText = m_obj.gameObject.AddComponent<Text>();
        mText.text = "继    续";
        Debug.Log("坐标==" + mText.transform.position.x + "   " + mText.transform.position.y);
        mText.color = new Color(0xff, 0xff, 0xff);
        mText.fontSize = 100;
        mText.horizontalOverflow = HorizontalWrapMode.Overflow;
        mText.font = Font.CreateDynamicFontFromOSFont(Font.GetOSInstalledFontNames()[0], 20);
    }
    /// <summary>
    /// Entry point. It marks the run as over for the tutorial, deletes the saved run and shows only
    /// the banner that matches the outcome, then starts the fade-in sequence with the screen at
    /// alpha 0.
    /// </summary>
    internal void Open(bool victory)
    {
        m_victory = victory;
        PlayerGameplay.Instance.ShowIntro = false;
        TutorialManager.GameOver = true;
        TutorialManager.HideTutoMessage();
        SaveManager.Instance.DeleteRun();

        gameObject.SetActive(true);
        AddDebugEncounter();

        TextGem.text = "+ " + 0;

        if (victory)
        {
            ImageLose.gameObject.SetActive(false);
        }
        else
        {
            ImageWin.gameObject.SetActive(false);
        }
        GameOverScreen.alpha = 0;
        StartCoroutine(OpenEnumerator(victory));
    }

    /// <summary>
    /// Time.timeScale is reset first because WaitForSeconds runs on scaled time; if the game was
    /// paused, every wait below would never finish.
    /// </summary>
    private IEnumerator OpenEnumerator(bool victory)
    {
        Time.timeScale = 1;

        LeanTween.alphaCanvas(GameOverScreen, 1, 0.4f);

        // A victory in an adventure goes to the achievements panel and waits for
        // ClickAchievements; any other run goes straight on to the gem count after a 1.5 s pause.
        if (AdventureManager.Instance.CurrentAdventure != null && victory)
        {
            ImageWin.alpha = 0;
            yield return new WaitForSeconds(0.5f);
            yield return VictoryAnim();
            ShowAchievements();
        }
        else
        {
            if (victory)
            {

                ImageWin.alpha = 0;
                yield return new WaitForSeconds(0.5f);
                yield return VictoryAnim();

            }
            else
            {
                SoundsManager.PlayMusic("event:/MUSIC/MUS_KingCrusher_GameOver_01", false, false, false);
            }

            yield return new WaitForSeconds(1.5f);

            ParentPanelGems.SetActive(true);
            LeanTween.alphaCanvas(GemButtons, 1, 0.3f).setDelay(0.3f);
            GemButtons.interactable = true;
            StartCoroutine(ShowGemsWon());
            ImageWin.gameObject.SetActive(false);
            ImageLose.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places the win banner 5 units low, then fades it in while sliding it back up over 0.2 s,
    /// plays the "Shine" action and holds for 1 s, about 1.2 s in all.
    /// </summary>
    private IEnumerator VictoryAnim()
    {
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Battle_LevelEnd_Victory_01", null);
        float y = ImageWin.transform.localPosition.y;
        ImageWin.transform.SetLocalY(y - 5);
        LeanTween.alphaCanvas(ImageWin, 1, 0.2f);
        LeanTween.moveLocalY(ImageWin.gameObject, y, 0.2f);
        yield return new WaitForSeconds(0.2f);
        ImageWinShine.PlayAction("Shine", false);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Initialize returns the achievement gems through its out parameter; copying them into
    /// m_gemsWon makes the later "+ N" totals include them.
    /// </summary>
    private void ShowAchievements()
    {
        m_achievements = ParentPanelAchievements.GetComponent<GameEndAchievements>();
        ParentPanelAchievements.SetActive(true);
        m_achievements.Initialize(out m_gemsWonAchievements);
        m_gemsWon = m_gemsWonAchievements;
    }

    /// <summary>
    /// Builds one icon per enemy, encounter by encounter. Each encounter then gets an AddGem
    /// coroutine, and the method waits until all of them finish before crediting the encounter gems
    /// to the player.
    /// </summary>
    private IEnumerator ShowGemsWon()
    {
        TextGem.text = "+ " + m_gemsWon;
        LeanTween.alphaCanvas(ScrollPanel, 1, 0.3f).setEaseOutSine();
        // With no encounters there are no gems to double, so the double-gems button is darkened
        // and disabled.
        if (PlayerGameplay.Instance.Encounters.Count == 0)
        {
            GraphicsTool.DarkenUI(ButtonDoubleGems.gameObject);
            ButtonDoubleGems.interactable = false;
        }

        m_gemsAnim = true;

        bool hasAdventure = AdventureManager.Instance.CurrentAdventure != null;
        yield return new WaitForSeconds((0.5f) * m_speedFactor);
        // The pause between icons starts at 0.15 s and drops by 0.005 s after each icon while it
        // is above 0.02, so long enemy lists speed up to about 0.02 s per icon.
        float timeDelay = 0.15f;
        int encounterCount = 0;
        foreach (Encounter encounter in PlayerGameplay.Instance.Encounters)
        {
            //Instantiate Icon
            EncounterUI encounterUI = new EncounterUI();
            encounterUI.Encounter = encounter;
            m_encounterUI.Add(encounterUI);

            foreach (EnemyType type in encounter.Enemies)
            {
                GameObject gameObject = Instantiate(MobIconPrefab, EnemiesListParent, false);
                Image image = gameObject.GetComponentInChildren<Image>();
                encounterUI.Images.Add(image);

                // In an adventure the sprite depends only on position: on a victory, every enemy
                // in the last encounter shows the boss icon. Outside adventures, the enemy type
                // decides.
                if (hasAdventure)
                {
                    if (m_victory && encounterCount == PlayerGameplay.Instance.Encounters.Count - 1)
                    {
                        image.sprite = IconBoss;
                    }
                    else
                    {
                        image.sprite = IconMob;
                    }
                }
                else if (IsBossType(type))
                {
                    image.sprite = IconBoss;
                }
                else
                {
                    image.sprite = IconMob;
                }

                image.SetNativeSize();

                gameObject.transform.SetParent(EnemiesListParent, false);
                gameObject.transform.localScale = Vector3.one * 0.5f;

                // Sets alpha to 0 at once and then fades it to 1 while scaling up from 0.5, so
                // each icon pops in over 0.05 s.
                LeanTween.alpha(gameObject, 0, 0);
                LeanTween.alpha(gameObject, 1, 0.05f);
                LeanTween.scale(gameObject, Vector3.one, 0.05f).setEaseInBounce();

                yield return new WaitForSeconds(timeDelay * m_speedFactor);
                if (timeDelay > 0.02f)
                {
                    timeDelay -= 0.005f;
                }
            }
            encounterCount++;
        }

        m_gemsWonEncounters = 0;

        // The modifier is stored in a field because AddGem and DoubleGemsVideoSuccess must apply
        // the same factor to each encounter's gems.
        float gemModifier = ApplyRunEffectModifier();
        m_gemModifier = gemModifier;

        foreach (EncounterUI encounter in m_encounterUI)
        {
            StartCoroutine(AddGem(encounter));
            yield return new WaitForSeconds(0.1f * m_speedFactor);
        }
        // AddGem coroutines run in parallel; polling the counter each frame makes sure every
        // encounter has added its share before the total is credited.
        while (m_animationsRunning > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        m_gemsAnim = false;
        PlayerGameplay.Instance.AddGems(m_gemsWonEncounters, true);
        m_gemsWon += m_gemsWonEncounters;
    }

    /// <summary>
    /// True only for the five listed boss types; any other type gets the regular mob icon.
    /// </summary>
    private bool IsBossType(EnemyType enemy)
    {
        switch (enemy)
        {
            case EnemyType.BossToad:
            case EnemyType.BossSnowQueen:
            case EnemyType.BossWorm:
            case EnemyType.BossCemetery:
            case EnemyType.BossDragon:
                return true;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Waits the given delay, then freezes the body by switching it to a static body type.
    /// </summary>
    private IEnumerator SetToStatic(Rigidbody2D rb, float delay)
    {
        yield return new WaitForSeconds(delay);
        rb.bodyType = RigidbodyType2D.Static;
    }

    /// <summary>
    /// Returns 1 (no change) when the run has no run effects or when there is no RunEffectManager
    /// instance.
    /// </summary>
    private float ApplyRunEffectModifier()
    {
        if (MainGameplay.Instance.CurrentRunEffectType.Count != 0 && RunEffectManager.Instance != null)
        {
            return CalculateRunEffectModifier(MainGameplay.Instance.CurrentRunEffectType);
        }

        return 1;
    }

    /// <summary>
    /// Collects the GemModifier of each run-effect description and combines them with the float
    /// overload.
    /// </summary>
    public static float CalculateRunEffectModifier(List<RunEffectDescriptionUI> listRunEffect)
    {
        List<float> listModifiers = new List<float>();
        foreach (var item in listRunEffect)
        {
            listModifiers.Add(item.Description.GemModifier);
        }
        return CalculateRunEffectModifier(listModifiers);
    }

    /// <summary>
    /// Casts each int to RunEffectType and looks up its description; ids with no description are
    /// skipped rather than counted as 1.
    /// </summary>
    public static float CalculateRunEffectModifier(List<int> listIdEnumRunEffect)
    {
        List<float> listModifiers = new List<float>();
        foreach (int typeInt in listIdEnumRunEffect)
        {
            RunEffectDescription runEffectDescription = RunEffectManager.Instance.GetRunEffectDescription((RunEffectType)typeInt);
            if (runEffectDescription != null)
            {
                listModifiers.Add(runEffectDescription.GemModifier);
            }
        }
        return CalculateRunEffectModifier(listModifiers);
    }

    /// <summary>
    /// Bonuses (1 or more) add up their excess over 1, then penalties (below 1) multiply. Example:
    /// [1.5, 1.2, 0.5] gives 1 + 0.5 + 0.2 = 1.7, then 1.7 × 0.5 = 0.85. An empty list returns 1.
    /// </summary>
    public static float CalculateRunEffectModifier(List<float> listModifiers)
    {
        float gemModifier = 1;
        List<float> addedGemModifier = new List<float>();
        foreach (var modifier in listModifiers)
        {
            if (modifier >= 1)
            {
                gemModifier += modifier - 1;
            }
            else
            {
                addedGemModifier.Add(modifier);
            }
        }
        if (gemModifier == 0)
        {
            gemModifier = 1;
        }
        foreach (var item in addedGemModifier)
        {
            gemModifier *= item;
        }
        return gemModifier;
    }

    /// <summary>
    /// Pulses the encounter's icons, flies one gem from its first icon to the gem counter, then
    /// adds the encounter's gems rounded down. For example, 7 gems with a 0.85 modifier gives
    /// floor(5.95) = 5. Needs at least one icon in the encounter.
    /// </summary>
    private IEnumerator AddGem(EncounterUI encounterUI)
    {
        m_animationsRunning++;

        foreach (Image image in encounterUI.Images)
        {
            // The ping-pong loop scales the icon to 1.2 and back once.
            LeanTween.scale(image.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f).setEaseInSine().setLoopPingPong(1);
        }
        GameObject gem = Instantiate(PrefabLittleGem, EnemiesListParent);
        gem.GetComponent<Canvas>().sortingOrder = 11;

        gem.transform.SetParent(ParentGemsXP, false);
        gem.transform.position = encounterUI.Images[0].transform.position;
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Gem_own_01", null);

        LeanTween.move(gem, ImageGems.transform.position, 0.3f * m_speedFactor);

        yield return new WaitForSeconds(0.3f * m_speedFactor);
        Destroy(gem);
        m_gemsWonEncounters += Mathf.FloorToInt(encounterUI.Encounter.GetGemWon() * m_gemModifier);
        // The label shows achievement gems plus the encounter gems counted so far, so it climbs as
        // each gem lands.
        TextGem.text = "+ " + (m_gemsWonEncounters + m_gemsWon);
        m_animationsRunning--;
    }

    /// <summary>
    /// Passed as a callback to the achievement hide animation; it pops the gem label from the zero
    /// scale set earlier up to full size.
    /// </summary>
    private void TextGemAnim()
    {
        LeanTween.scale(TextGem.gameObject, Vector3.one, 0.2f).setEaseOutBounce();
    }

    /// <summary>
    /// Button on the achievements panel; with no encounters there is nothing to count, so it leaves
    /// the screen directly.
    /// </summary>
    public void ClickAchievements()
    {
        if (PlayerGameplay.Instance.Encounters.Count == 0)
        {
            GotoMainMenu();
        }
        else
        {
            StartCoroutine(TransitionAchievementGems());
        }
    }

    /// <summary>
    /// The gem image and label start at zero scale so they pop in. The gem buttons are shown and
    /// enabled before the count runs, so clicks during the count speed it up through ClickNextGems.
    /// </summary>
    private IEnumerator TransitionAchievementGems()
    {
        LeanTween.alphaCanvas(ImageWin, 0, 0.3f).setEaseInSine().setOnComplete(() => ImageWin.gameObject.SetActive(false));
        LeanTween.alphaCanvas(ImageLose, 0, 0.3f).setEaseInSine().setOnComplete(() => ImageLose.gameObject.SetActive(false));
        ParentPanelGems.SetActive(true);
        GemButtons.alpha = 0;
        GemButtons.interactable = false;
        ImageGems.transform.localScale = Vector3.zero;
        TextGem.transform.localScale = Vector3.zero;
        yield return m_achievements.AchievementHideAnim(TextGemAnim);
        LeanTween.scale(ImageGems.gameObject, Vector3.one, 0.2f).setEaseOutBounce();
        yield return new WaitForSeconds(0.2f);
        LeanTween.alphaCanvas(GemButtons, 1, 0.3f).setDelay(0.3f);
        GemButtons.interactable = true;

        ParentPanelAchievements.SetActive(false);
        StartCoroutine(ShowGemsWon());
    }

    /// <summary>
    /// During the gem count a click only speeds it up. Afterwards it locks the gem buttons and
    /// opens the leader XP panel, or leaves the screen when there are no leaders or no encounters.
    /// </summary>
    public void ClickNextGems()
    {
        if (m_gemsAnim)
        {
            m_speedFactor = 0.2f;
        }
        else
        {
            GemButtons.interactable = false;
            GemButtons.blocksRaycasts = false;
            m_leaderInstances = PlayerGameplay.Instance.Composition.LeaderDatas;
            if (m_leaderInstances.Count == 0 || PlayerGameplay.Instance.Encounters.Count == 0)
            {
                GotoMainMenu();
            }
            else
            {
                StartCoroutine(TransitionGemLeader());
            }
        }
    }

    /// <summary>
    /// Hides every leader card, then shows one card per leader in order, each waiting for its fall
    /// animation. LeadersUI is indexed directly, so it needs at least as many cards as there are
    /// leaders.
    /// </summary>
    private IEnumerator TransitionGemLeader()
    {
        m_XPAnim = true;

        foreach (LeaderXPUpgradeUI ui in LeadersUI)
        {
            ui.gameObject.SetActive(false);
        }
        // Sets the XP bars from the leaders' current XP before the cards appear.
        UpdateXP();

        LeanTween.alphaCanvas(GemVisual, 0, 0.2f);
        LeanTween.alphaCanvas(GemButtons, 0, 0.2f);

        yield return new WaitForSeconds(0.2f);
        ParentPanelGems.SetActive(false);
        ParentPanelLeader.SetActive(true);
        LeanTween.alphaCanvas(LeaderButtons, 1, 0.2f);

        yield return new WaitForSeconds(0.2f);

        int index = 0;
        foreach (LeaderInstance leader in m_leaderInstances)
        {
            LeadersUI[index].gameObject.SetActive(true);
            LeadersUI[index].Initialize(leader);

            yield return LeadersUI[index].FallAnim();

            index++;
        }

        yield return new WaitForSeconds(0.2f);

        // Cleared before ShowXPWon runs because ShowXPWon first waits for this flag to be false
        // and then sets it again itself.
        m_XPAnim = false;


        // In tutorial step 4 the leader buttons stay locked until ShowXPWon finishes its tutorial
        // messages.
        if (PlayerGameplay.Instance.TutorialStep == 4)
        {
            LeaderButtons.interactable = false;
            ButtonDoubleXP.interactable = false;
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_XP_1"), GuardExpression.Pointing, true);
            yield return TutorialManager.WaitEndOfMessage(0.0f);
        }

        yield return ShowXPWon();
    }

    /// <summary>
    /// During the XP sequence a click only speeds it up; afterwards it saves global data and leaves
    /// the screen.
    /// </summary>
    public void ClickNextLeader()
    {
        if (m_XPAnim)
        {
            m_speedFactor = 0.2f;
        }
        else
        {
            SaveManager.Instance.SaveGlobal();
            GotoMainMenu();
        }
    }

    public void ClickDoubleGems()
    {
        if (m_gemsAnim)
        {
            m_speedFactor = 0.2f;
        }
        else
        {
            ButtonDoubleGems.interactable = false;
            GraphicsTool.DarkenUI(ButtonDoubleGems.gameObject);
            Debug.Log("tester===ClickDoubleGems==="+this.gameObject.name);
           
            // Any exception from the message call is caught and discarded, so the click handler
            // never throws.
            try
            {
                gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "150");
            }
            catch (System.Exception)
            {
            }
        }
    }

    private void VideoFail()
    {
        ButtonDoubleGems.interactable = true;
        GraphicsTool.LightenUI(ButtonDoubleGems.gameObject);

        MainMenuScene.ShowConfirmationPanel("AD_NOAD", false, null, null);
    }

    /// <summary>
    /// Recomputes the gem total the same way AddGem did (achievement gems plus each encounter's
    /// gems times the modifier, rounded down), shows twice that sum and credits the sum once more.
    /// </summary>
    public void DoubleGemsVideoSuccess()
    {
        int gemsWon = m_gemsWonAchievements;
        foreach (EncounterUI item in m_encounterUI)
        {
            gemsWon += Mathf.FloorToInt(item.Encounter.GetGemWon() * m_gemModifier);
        }
        TextGem.text = "+ " + (gemsWon * 2);
        PlayerGameplay.Instance.AddGems(gemsWon, true);
    }

    /// <summary>
    /// The tutorial step is moved from 4 to 5 before the scene check, so finishing that step always
    /// loads the main menu. nextStepCampaign is read before EndOfRun. Only a non-daily adventure
    /// can lead to the adventure selection scene, and only when tutorial and credits checks don't
    /// send the player to the main menu.
    /// </summary>
    private void GotoMainMenu()
    {
        if (PlayerGameplay.Instance.TutorialStep == 4)
        {
            PlayerGameplay.Instance.SetTutorialStep(5);
        }
        bool nextStepCampaign = AdventureManager.Instance.CurrentAdventure != null
             && !AdventureManager.Instance.CurrentAdventure.DailyChallenge;
        PlayerGameplay.Instance.EndOfRun();
        if (PlayerGameplay.Instance.TutorialStep <= 1 || PlayerGameplay.Instance.TutorialStep == 5 || !nextStepCampaign || PlayerGameplay.Instance.ShowCredits)
        {
            GameTools.LoadScene("MainMenu");
        }
        else
        {
            GameTools.LoadScene("ChooseAdventure");
        }
    }

    /// <summary>
    /// Waits until no other XP sequence is running, then resets the speed and starts an AddXp per
    /// encounter, 0.3 s apart. It does not wait for the last AddXp to land before GiveLeaderLevel
    /// runs. Calling it again adds every encounter's XP a second time.
    /// </summary>
    private IEnumerator ShowXPWon()
    {
        while (m_XPAnim)
        {
            yield return new WaitForSeconds(0.1f);
        }
        m_XPAnim = true;

        m_speedFactor = 1;
        yield return new WaitForSeconds(0.5f);

        foreach (EncounterUI item in m_encounterUI)
        {
            StartCoroutine(AddXp(item));
            yield return new WaitForSeconds(0.3f * m_speedFactor);
        }

        if (PlayerGameplay.Instance.TutorialStep == 4)
        {
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_XP_2"), GuardExpression.OhNo, true);
            yield return TutorialManager.WaitEndOfMessage(0.0f);
            yield return StartCoroutine(AddXpTuto());
        }


        GiveLeaderLevel();

        if (PlayerGameplay.Instance.TutorialStep == 4)
        {
            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_XP_4"), GuardExpression.Pointing, true);
            yield return TutorialManager.WaitEndOfMessage(0.0f);
            LeaderButtons.interactable = true;
        }

        m_XPAnim = false;
    }

    /// <summary>
    /// Levels each leader whose XP has reached the threshold for its current level, one level per
    /// call. It records attack and life before GiveLevelLeader so the card can show "old + gain",
    /// for example "12 + 3" when attack goes from 12 to 15. Leaders past the end of the table are
    /// skipped, but index still advances so cards stay matched to leaders.
    /// </summary>
    private void GiveLeaderLevel()
    {
        int index = 0;
        foreach (LeaderInstance leader in m_leaderInstances)
        {
            if (leader.Level >= LeaderInformations.Instance.XpLeaderPerLevel.Length)
            {
                index++;
                continue;
            }
            int baseXP = LeaderInformations.Instance.XpLeaderPerLevel[leader.Level];
            if (leader.XP >= baseXP && leader.Level < 5)
            {
                int oldAttack = (int)leader.Attack;
                int oldLife = (int)leader.LifeMax;
                new LeadersGenerator().GiveLevelLeader(leader);
                int attackGain = (int)leader.Attack - oldAttack;
                int lifeGain = (int)leader.LifeMax - oldLife;
                if (index < LeadersUI.Count)
                {
                    LeadersUI[index].TextLevel.SetTextAlreadyTranslated(leader.Level.ToString());
                    LeadersUI[index].TextLife.SetTextAlreadyTranslated(oldLife + " + " + lifeGain);
                    LeadersUI[index].TextAttack.SetTextAlreadyTranslated(oldAttack + " + " + attackGain);
                }
                UpdateXP();
                LeadersUI[index].LevelUpVisual();
            }
            index++;
        }
    }

    /// <summary>
    /// Flies one XP token from the tutorial guard to the first leader and sets that leader's XP
    /// exactly to its current level threshold, so the GiveLeaderLevel call that follows levels it
    /// up.
    /// </summary>
    private IEnumerator AddXpTuto()
    {
        CanvasTutoMessage tutoMessage = TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_LEADER_XP_3"), GuardExpression.Happy, true);
        yield return new WaitForSeconds(2.0f);
        List<GameObject> listGem = new List<GameObject>();
        GameObject obj = Instantiate(PrefabXP, EnemiesListParent);
        listGem.Add(obj);

        obj.transform.SetParent(ParentGemsXP, false);
        obj.transform.position = tutoMessage.GuardImage.transform.position;

        LeanTween.move(obj, LeadersUI[0].ImageXP.transform.position, 0.3f * m_speedFactor).setEaseInOutSine();
        yield return new WaitForSeconds(0.3f * m_speedFactor);

        LeaderInstance instance = m_leaderInstances[0];
        instance.XP = LeaderInformations.Instance.XpLeaderPerLevel[instance.Level];

        UpdateXP();
        LeadersUI[0].TextXP.SetTextAlreadyTranslated(instance.XP.ToString());
        for (int i = listGem.Count - 1; i >= 0; i--)
        {
            Destroy(listGem[i]);
            listGem.RemoveAt(i);
        }
    }

    /// <summary>
    /// Sends one XP token per leader from the encounter's first icon to that leader's bar. After
    /// the flight, every leader gains the encounter's XP, and the bars and numbers are refreshed
    /// before the tokens are destroyed.
    /// </summary>
    private IEnumerator AddXp(EncounterUI encounter)
    {
        int index = 0;
        List<GameObject> listGem = new List<GameObject>();

        foreach (Image image in encounter.Images)
        {
            LeanTween.scale(image.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.15f).setEaseInOutSine().setLoopPingPong(1);
        }
        foreach (LeaderInstance leader in m_leaderInstances)
        {
            GameObject obj = Instantiate(PrefabXP, EnemiesListParent);
            listGem.Add(obj);

            obj.transform.SetParent(ParentGemsXP, false);
            obj.transform.position = encounter.Images[0].transform.position;

            LeanTween.move(obj, LeadersUI[index].ImageXP.transform.position, 0.3f * m_speedFactor).setEaseInOutSine();
            index++;
        }

        yield return new WaitForSeconds(0.3f * m_speedFactor);
        foreach (LeaderInstance leader in m_leaderInstances)
        {
            leader.XP += encounter.Encounter.GetXPWon();
        }

        UpdateXP();
        index = 0;
        foreach (LeaderInstance leader in m_leaderInstances)
        {
            LeadersUI[index].TextXP.SetTextAlreadyTranslated(leader.XP.ToString());
            index++;
        }
        for (int i = listGem.Count - 1; i >= 0; i--)
        {
            Destroy(listGem[i]);
            listGem.RemoveAt(i);
        }
    }

    /// <summary>
    /// The button stays disabled unless the ad fails; success replays the XP pass through
    /// ShowXPWon.
    /// </summary>
    public void ClickDoubleXP()
    {
        ButtonDoubleXP.interactable = false;
        GraphicsTool.DarkenUI(ButtonDoubleXP.gameObject);
        AdManager.Instance.ShowRewardedVideo(VideoSuccessXP, VideoFailXP, "DoubleXP");
    }

    private void VideoFailXP()
    {
        ButtonDoubleXP.interactable = true;
        GraphicsTool.LightenUI(ButtonDoubleXP.gameObject);
        MainMenuScene.ShowConfirmationPanel("AD_NOAD", false, null, null);
        Debug.Log("fail video");
    }

    private void VideoSuccessXP()
    {
        StartCoroutine(ShowXPWon());
    }

    /// <summary>
    /// Fills each bar with the share of the current level's XP range already earned. For example,
    /// with thresholds 100 and 250 for the previous and next level and 175 XP, the bar shows (175 −
    /// 100) / 150 = 0.5. Leaders at level 5 or above are left unchanged.
    /// </summary>
    private void UpdateXP()
    {
        int index = 0;
        foreach (LeaderInstance leader in m_leaderInstances)
        {
            if (leader.Level < 5)
            {
                int nextXP = LeaderInformations.Instance.XpLeaderPerLevel[leader.Level];
                int baseXP = LeaderInformations.Instance.XpLeaderPerLevel[leader.Level - 1];

                int neededXP = nextXP - baseXP;
                if (index < LeadersUI.Count)
                {
                    LeadersUI[index].ImageXP.fillAmount = (leader.XP - baseXP) / (float)neededXP;
                }
            }
            index++;
        }
    }

    /// <summary>
    /// Loads the enemy's visual if needed and returns the base sprite of its ActorView.
    /// </summary>
    private Sprite GetSpriteFromEnemyType(EnemyType type)
    {
        return EnemyInformations.Instance.EnemiesDic[type].GetOrLoadVisual().GetComponent<ActorView>().GetBaseSprite();
    }

    private void AddDebugEncounter()
    {
    }
}
