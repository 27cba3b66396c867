/*
 * Drives the main menu scene. On start it fades in from black, shows the gem count and follows gem
 * changes, sets the lock panels for the classic and hardcore modes, and refreshes notification
 * badges under three button groups. Most button handlers first check UIManager interactability,
 * then load another scene, swap which button group is visible, or instantiate an overlay canvas
 * and register its close action with BackbtnManager. Locked modes are bought with gems: 1000 for
 * classic and 2000 for hardcore. A short lock keeps repeated failed purchases from stacking error
 * animations, and Escape opens a quit prompt only when the back stack is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.Purchasing;
using static com.pelnerix.dts.GlobalSave.Types;

public class MainMenuScene : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points to the last menu that awoke; ShopPanel reaches TextGem
    /// through it.
    /// </summary>
    public static MainMenuScene Instance;

    public GameplayDatas Datas;

    public TextMeshProUGUI TextGem;

    public RectTransform ChestPlaceHolder;

    public GameObject PrefabShopCanvas;
    public GameObject PrefabLeaderInventoryCanvas;
    public GameObject PrefabEnemyInventoryCanvas;
    public GameObject PrefabItemInventoryCanvas;
    public GameObject NoSlotPopup;
    [Header("Panel")]
    public GameObject CanvasOptions;
    public GameObject NotifCollection;
    public Button ButtonOption;
    public Button ButtonDaily;
    public Button ButtonTeams;
    public Button ButtonShop;
    public Button ButtonHeroes;
    public Button ButtonClassic;
    public Button ButtonAdventures;
    public Button ButtonHowToPlay;
    public GameObject ClassicModeLockPanel;
    public GameObject HardcoreModeLockPanel;
    public Transform ClassicLockItem;
    public Transform HardcoreLockItem;
    public TextMeshProUGUI TextClassicModePrice;
    public TextMeshProUGUI TextHardcoreModePrice;

    public TextMeshProUGUI TextTimerDaily;

    /// <summary>
    /// Reads through to PlayerGameplay, so the lock state is held in the player data rather than in
    /// this component.
    /// </summary>
    public bool ClassicModeUnlocked { get { return PlayerGameplay.Instance.ClassicModeUnlocked; } }
    public bool HardcoreModeUnlocked { get { return PlayerGameplay.Instance.HardcoreModeUnlocked; } }

    public MacroTutorial Tutorial;
    public HeroDisplayer HeroDisplay;

    public GameObject MainCanvas;
    public Transform ParentButtonsMain;
    public Transform ParentButtonsCollection;
    public Transform ParentButtonsClassic;

    public GameObject RunEffectCanvasPrefab;

    public CanvasGroup BigScroll;

    public GameObject CrossPromoSplashScreen;

    public CanvasOptions OptionMenu;

    /// <summary>
    /// True for half a second after a failed purchase attempt; during that time clicks on a locked
    /// mode are ignored so the shake and text animations don't stack.
    /// </summary>
    private bool m_errorAnimLock = false;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Start from a black screen and fade it away over 0.2 seconds.
        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);

        // One-shot flag: it is cleared before the credits open, so the next load of this scene
        // does not show them again.
        if (PlayerGameplay.Instance.ShowCredits)
        {
            PlayerGameplay.Instance.ShowCredits = false;
            OptionMenu.OnClickCredits();
        }       

        SaveManager.Instance.CurrentRunSave = null;

        UpdateGems(PlayerGameplay.Instance.Gems);
        // Removed again in OnDestroy; without that, the long-lived PlayerGameplay would keep
        // calling UpdateGems on a destroyed menu.
        PlayerGameplay.Instance.GemsModified += UpdateGems;

        Tutorial.Initialize();

        ClassicModeLockPanel.SetActive(!ClassicModeUnlocked);
        HardcoreModeLockPanel.SetActive(!HardcoreModeUnlocked);
        // These prices must match the amounts checked and removed in OnClickClassicNormal (1000)
        // and OnClickClassicHardCore (2000).
        TextClassicModePrice.text = 1000.ToString();
        TextHardcoreModePrice.text = 2000.ToString();
        HeroDisplay.UpdateHeroes();

        // Reset mode flags so that a hardcore or test flag set earlier does not carry into the
        // next mode; OnClickClassicHardCore sets hardcore to true only right before it loads
        // TeamBuilding.
        PlayerGameplay.Instance.IsHardCore = false;
        PlayerGameplay.Instance.IsTest = false;

        DailyRewardManager.Instance.OnSceneLoad();

        VersionUpdate.Instance.CheckChangement();

        RefreshPastille();
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMenu, false, false, false);

        // The cross-promotion screen is shown only when TutorialStep equals int.MaxValue.
        if (PlayerGameplay.Instance.TutorialStep == int.MaxValue) // Intro is completed
        {
            StartCoroutine(CheckIntroThenCrossPromo());
        }
    }

    /// <summary>
    /// Waits until the GameStartScreen object is inactive and only then shows the cross-promo
    /// screen, so the two never overlap.
    /// </summary>
    private IEnumerator CheckIntroThenCrossPromo()
    {
        // Wait that the intro is completed (if open)
        yield return new WaitUntil(() => !GameStartScreen.Instance.gameObject.activeSelf);

        CrossPromoSplashScreen.SetActive(true);
    }

    /// <summary>
    /// Refreshes every badge indicator under the main, collection and classic button groups. It
    /// runs on start, when returning to the main group, and after the daily challenge date changes.
    /// </summary>
    public void RefreshPastille()
    {
        StartCoroutine(RefreshPastilleRoutine());
    }

    private IEnumerator RefreshPastilleRoutine()
    {
        // Without includeInactive, GetComponentsInChildren skips inactive objects, so badges in a
        // hidden group are not refreshed here; OnClickCollection runs the collection pass again
        // after it activates that group.
        PastilleBtnIndicator[] pastilles = ParentButtonsMain.GetComponentsInChildren<PastilleBtnIndicator>();
        for (int i = 0; i < pastilles.Length; i++)
        {
            PastilleBtnIndicator p = pastilles[i];
            p.Refresh(false);
        }

        PastilleBtnIndicator[] pastilles2 = ParentButtonsCollection.GetComponentsInChildren<PastilleBtnIndicator>();
        for (int i = 0; i < pastilles2.Length; i++)
        {
            PastilleBtnIndicator p = pastilles2[i];
            p.Refresh(false);
        }

        PastilleBtnIndicator[] pastilles3 = ParentButtonsClassic.GetComponentsInChildren<PastilleBtnIndicator>();
        for (int i = 0; i < pastilles3.Length; i++)
        {
            PastilleBtnIndicator p = pastilles3[i];
            p.Refresh(false);
        }

        yield return new WaitForEndOfFrame();
    }

    private void OnDestroy()
    {
        PlayerGameplay.Instance.GemsModified -= UpdateGems;
    }

    public void ClickOptions()
    {
        Debug.Log("登录1");
        // This interactability guard opens nearly every click handler; OnClickBestiary and
        // OnClickArmory set it to false before their fade.
        if (!UIManager.Instance.IsInteractable)
            return;
        this.CanvasOptions.SetActive(true);
        // The options canvas's BackToGame goes on the back stack, so the back button closes it.
        BackbtnManager.Instance.RegisterBackAction(CanvasOptions.GetComponent<CanvasOptions>().BackToGame);
        GameObject.Find("ButtonGooglePlay").gameObject.SetActive(false);
        Debug.Log("登录2");
    }
    public void ClickCheat()
    {
        if (!UIManager.Instance.IsInteractable)
            return;
        // Grants 1000 gems and one crown on each click, with true passed as the second argument of
        // AddGems.
        PlayerGameplay.Instance.AddGems(1000, true);
        PlayerGameplay.Instance.AddCrowns(1);
    }

    /// <summary>
    /// Holds m_errorAnimLock true for 0.5 seconds, then releases it.
    /// </summary>
    IEnumerator ErrorAnimLockDelay()
    {
        m_errorAnimLock = true;
        yield return new WaitForSeconds(0.5f);
        m_errorAnimLock = false;
    }

    public void ClickAdventure()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        PlayerGameplay.Instance.IsHardCore = false;
        GameTools.LoadScene("ChooseAdventure");
    }

    /// <summary>
    /// Cached shop instance. A shop is built only when none exists, so repeated clicks reuse it and
    /// register its ApplyClose just once.
    /// </summary>
    private GameObject m_shopCanvas;
    public void OnClickShowShop()
    {
        // The back action runs before the interactability check, so it happens even when the rest
        // of the click is ignored.
        BackbtnManager.Instance.OnBack();


        if (!UIManager.Instance.IsInteractable)
            return;

        if (m_shopCanvas == null)
        {
            m_shopCanvas = Instantiate(PrefabShopCanvas);
            m_shopCanvas.GetComponent<ShopCanvas>().Initialize();
            BackbtnManager.Instance.RegisterBackAction(m_shopCanvas.GetComponent<ShopCanvas>().ApplyClose);
        }
        // Hides the main canvas whether the shop was just created or reused.
        MainCanvas.SetActive(false);
    }

    public void OnClickDaily()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        DailyRewardManager.Instance.ClickDailyReward();

        // Any exception from the Android message call is caught and dropped, so it cannot
        // interrupt the daily reward click.
        try
        {
            gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "152");
        }
        catch (Exception)
        {
        }
    }

    public void OnClickShowLeader()
    {
        Debug.Log("进入商城");

        if (!UIManager.Instance.IsInteractable)
            return;

        // Each click creates a new inventory canvas and pushes its ApplyClose onto the back stack.
        ClassInventoryCanvas inventory = Instantiate(PrefabLeaderInventoryCanvas.GetComponent<ClassInventoryCanvas>());
        BackbtnManager.Instance.RegisterBackAction(inventory.ApplyClose);
    }

    public void ShowNoSlotPopup()
    {
        Instantiate(NoSlotPopup);
    }

    /// <summary>
    /// Loads the confirmation prefab through ResourcesManager. With isChoice it gets both yes and
    /// no actions; otherwise it gets a single OK bound to actionYes, and actionNo is ignored. The
    /// instance is returned so callers such as OnPressBackAndroid can hide it later.
    /// </summary>
    public static CanvasConfirmation ShowConfirmationPanel(string description, bool isChoice = false, UnityAction actionYes = null, UnityAction actionNo = null)
    {
        var confirmation = ResourcesManager.Instance.Instantiate<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
        if (isChoice)
        {
            confirmation.Initialize(description, actionYes, actionNo);
        }
        else
        {
            confirmation.InitializeOk(description, actionYes);
        }

        return confirmation;
    }

    /// <summary>
    /// Works like the choice confirmation but uses the daily chest popup and appends the reward
    /// amount; for example, a DailyRewardAmount of 50 shows "+50".
    /// </summary>
    public static void ShowDailyConfirmation(string description, UnityAction actionYes = null, UnityAction actionNo = null)
    {
        var confirmation = ResourcesManager.Instance.Instantiate<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.DailyChestPubPopup);
        confirmation.Initialize(description, actionYes, actionNo);
        confirmation.SetAdditionalText("+" + DailyRewardManager.Instance.DailyRewardAmount);
    }

    public void ClickTeams()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        GameTools.LoadScene("TeamsShop");
    }

    private void UpdateGems(int value)
    {
        TextGem.text = value.ToString();
    }

    public void OnClickCollection()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        // Swap the main buttons for the collection buttons; OnClickCollectionBack, registered as
        // the back action, swaps them back.
        ParentButtonsCollection.gameObject.SetActive(true);
        ParentButtonsMain.gameObject.SetActive(false);

        BackbtnManager.Instance.RegisterBackAction(OnClickCollectionBack);

        // Runs after the group is activated, so its badges are now found and refreshed.
        StartCoroutine(DelayCheckCollectionPastille());
    }

    private IEnumerator DelayCheckCollectionPastille()
    {
        PastilleBtnIndicator[] pastilles2 = ParentButtonsCollection.GetComponentsInChildren<PastilleBtnIndicator>();
        for (int i = 0; i < pastilles2.Length; i++)
        {
            PastilleBtnIndicator p = pastilles2[i];
            p.Refresh(false);
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Fades to black over 0.2 seconds, waits that long, then runs the action if one was given.
    /// </summary>
    private IEnumerator FadeTo(Action action)
    {
        CanvasLoading.Instance.Fade(0.2f);
        yield return new WaitForSeconds(0.2f);
        if (action != null)
        {
            action();
        }
    }

    public void OnClickBestiary()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        // Blocks further clicks during the fade, so a second click cannot open another bestiary.
        UIManager.Instance.SetInteractable(false);
        StartCoroutine(FadeTo(OpenBestiary));
    }

    private void OpenBestiary()
    {
        EnemiesInventory inventory = Instantiate(PrefabEnemyInventoryCanvas.GetComponent<EnemiesInventory>());
        BackbtnManager.Instance.RegisterBackAction(inventory.ApplyClose);
    }

    public void OnClickArmory()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        UIManager.Instance.SetInteractable(false);
        StartCoroutine(FadeTo(OpenArmory));
    }

    private void OpenArmory()
    {
        CanvasLoading.Instance.Fade(0.2f);
        ItemsInventory inventory = Instantiate(PrefabItemInventoryCanvas.GetComponent<ItemsInventory>());
        BackbtnManager.Instance.RegisterBackAction(inventory.ApplyClose);
    }

    /// <summary>
    /// Restores the main group and refreshes all badges, because the main group's badges were
    /// skipped while it was inactive.
    /// </summary>
    public void OnClickCollectionBack()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        ParentButtonsCollection.gameObject.SetActive(false);
        ParentButtonsMain.gameObject.SetActive(true);
        RefreshPastille();
    }

    public void OnClickClassicHardCore()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        // Locked: buy for 2000 gems if affordable, otherwise play the error animation. Unlocked:
        // start a hardcore run with no current adventure in TeamBuilding.
        if (!HardcoreModeUnlocked)
        {
            // Ignore clicks while the error animation lock is held.
            if (m_errorAnimLock)
                return;
            if (PlayerGameplay.Instance.Gems >= 2000)
            {
                // The unlock flag is set and the lock panel hidden before the gems are removed.
                PlayerGameplay.Instance.HardcoreModeUnlocked = true;
                HardcoreModeLockPanel.SetActive(false);
                PlayerGameplay.Instance.RemoveGems(2000);
            }
            else
            {
                // Not enough gems: shake the lock item, flash the price text, and start the
                // half-second click lock.
                BaseGameEvent.ShakeItemBig(HardcoreLockItem, this, 0f);
                StartCoroutine(BaseGameEvent.TextErrorAnim(TextHardcoreModePrice, 2f, Color.white));
                StartCoroutine(ErrorAnimLockDelay());
            }
        }
        else
        {
            AdventureManager.Instance.CurrentAdventure = null;
            PlayerGameplay.Instance.IsHardCore = true;
            GameTools.LoadScene("TeamBuilding");
        }
    }

    public void OnGenericBack()
    {
        BackbtnManager.Instance.OnBack();
    }

    public void OnClickClassicBack()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        ParentButtonsClassic.gameObject.SetActive(false);
        ParentButtonsMain.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same body as OnClickClassicBack.
    /// </summary>
    public void OnClickClassicDailyBack()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        ParentButtonsClassic.gameObject.SetActive(false);
        ParentButtonsMain.gameObject.SetActive(true);
    }

    public void OnClickClassicNormal()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        if (!ClassicModeUnlocked)
        {
            if (m_errorAnimLock)
                return;
            // Example: with 1500 gems the mode unlocks and 500 remain; with 999 the error
            // animation plays and nothing is spent. The analytics call records the gem count from
            // before the purchase.
            if (PlayerGameplay.Instance.Gems >= 1000)
            {
                AnalyticsTool.UnlockClassic(PlayerGameplay.Instance.Crowns, PlayerGameplay.Instance.TimePlayed, PlayerGameplay.Instance.LeadersUnlocked.Count, (int)PlayerGameplay.Instance.Gems, PlayerGameplay.Instance.GemsSinceInstall);
                PlayerGameplay.Instance.ClassicModeUnlocked = true;
                ClassicModeLockPanel.SetActive(false);
                PlayerGameplay.Instance.RemoveGems(1000);
            }
            else
            {
                BaseGameEvent.ShakeItemBig(ClassicLockItem, this, 0f);
                StartCoroutine(BaseGameEvent.TextErrorAnim(TextClassicModePrice, 2f, Color.white));
                StartCoroutine(ErrorAnimLockDelay());
            }
        }
        else
        {
            PlayerGameplay.Instance.IsHardCore = false;
            AdventureManager.Instance.CurrentAdventure = null;
            GameTools.LoadScene("TeamBuilding");
        }
    }

    /// <summary>
    /// Run-effect canvas opened for the daily challenge; OnDailyRunEffectBack destroys it.
    /// </summary>
    private GameObject _canvasRunEffect;

    public void OnClickClassicDaily()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        // The next challenge date becomes midnight of the day after this date; for example, the
        // 5th at 23:00 gives the 6th at 00:00.
        DateTime dateTime = PlayerGameplay.GetUTC7Date();
        AdventureInformation adventure = AdventureManager.Instance.DailyChallengeAdventure;

        // On a new day, every achievement in the daily adventure's state is reset to zero before
        // the run starts.
        if (PlayerGameplay.Instance.IsNewDay)
        {
            AdventureState adventureState = AchievementsManager.Instance.GetAdventureState(adventure.LevelIndex, true);
            foreach (AchievementState state in adventureState.Achievements)
            {
                state.CompletionState = 0;
                state.TempAchievementCount = 0;
                state.AchievementCount = 0;
            }
        }

        // The new date is set before the badge refresh and the global save, so both reflect it.
        PlayerGameplay.Instance.NextDailyChallengeDate = dateTime.Date.AddDays(1);
        RefreshPastille();
        SaveManager.Instance.SaveGlobal();

        PlayerGameplay.Instance.IsHardCore = false;

        // The adventure's seed is set to -1 before either path below uses the adventure.
        adventure.Seed = -1;

        // If the adventure has run effects, show the run-effect canvas, initialized with false;
        // otherwise start the adventure at once.
        if (adventure.RunEffects.Count != 0)
        {
            BackbtnManager.Instance.RegisterBackAction(OnDailyRunEffectBack);
            _canvasRunEffect = Instantiate(RunEffectCanvasPrefab);
            CanvasRunEffectAventure runEffect = _canvasRunEffect.GetComponent<CanvasRunEffectAventure>();
            runEffect.Initialize(adventure, false);
        }
        else
        {
            BackbtnManager.Instance.RegisterBackAction(OnClickClassicBack);
            ChooseAdventureScene.StartAdventure(adventure);
        }
    }

    private void OnDailyRunEffectBack()
    {
        Destroy(_canvasRunEffect);
    }

    public void OnClickClassicMenu()
    {
        if (!UIManager.Instance.IsInteractable)
            return;

        // Calls ChooseAdventureScene.UnlockRunEffect before the classic group is shown.
        ChooseAdventureScene.UnlockRunEffect();

        ParentButtonsClassic.gameObject.SetActive(true);
        ParentButtonsMain.gameObject.SetActive(false);

        BackbtnManager.Instance.RegisterBackAction(OnClickClassicBack);
    }

    CanvasConfirmation m_quitConfirmation;
    /// <summary>
    /// While a quit confirmation reference is held, a back press hides it; otherwise a new choice
    /// confirmation is created whose yes action is QuitGame.
    /// </summary>
    private void OnPressBackAndroid()
    {
        if (m_quitConfirmation != null)
        {
            m_quitConfirmation.Hide();
        }
        else
        {
            m_quitConfirmation = ShowConfirmationPanel("QUIT_GAME_ASK", true, QuitGame);
        }
    }

    private void QuitGame()
    {
        Debug.Log("QUIT APPLICATION");
        // Notifies the Android side before the application quits.
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_exit", null);
        Application.Quit();
    }

    void Update()
    {
        // Escape reaches the quit prompt only when BackbtnManager reports no pending back action.
        if (Input.GetKeyDown(KeyCode.Escape) && BackbtnManager.Instance.IsBackEmpty)
        {
            OnPressBackAndroid();
        }
    }
}
