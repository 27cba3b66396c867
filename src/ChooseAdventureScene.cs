/*
 * Runs the adventure-selection screen. Adventures are shown in pages of AdventureSelectors.Count
 * slots, and each page is a chapter that is opened by crowns or bought with gems. Start makes sure
 * chapter 0 is unlocked, fills the counters, works out the page count and then calls Initialize.
 * NextPage and PreviousPage call Initialize again to rebind the selectors, set the lock overlay,
 * swap the background and grant run effects. The page position lives in static fields, so it
 * carries over to later loads of this scene. StartAdventure builds a fresh RunSave and leaves the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using com.pelnerix.dts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChooseAdventureScene : MonoBehaviour
{
    public List<AdventureSelectorUI> AdventureSelectors;
    public CanvasRunEffectAventure CanvasRunEffect;

    public TextMeshProUGUI TextPageCount;
    public TextMeshProUGUI TextGems;
    public TextMeshProUGUI TextCrowns;

    public GameObject LockChapter;
    public TextMeshProUGUI TextCrownsNeeded;
    public TextMeshProUGUI TextGemsPrice;
    public Sprite RandomClassSprite;

    public Transform LockShakeItem;

    public Button ButtonNextPage;
    public Button ButtonPreviousPage;
    public Button ButtonBack;

    [Header("Anim Unlock")] public CanvasGroup BuyGroup;

    public SpriteAnimation[] Animations;
    public Image GreyedBG;

    GameObject m_background;

    /// <summary>
    /// Index of the chapter on screen. It also indexes CrownsWanted, ChapterBackground and
    /// PriceMax, so those arrays need an entry for every page.
    /// </summary>
    private static int s_currentPage;
    private int m_pagesCount;

    /// <summary>
    /// Index in AdventuresAvailable shown by the first selector. NextPage and PreviousPage keep it
    /// at s_currentPage * AdventureSelectors.Count.
    /// </summary>
    private static int s_currentFirstIndex;

    /// <summary>
    /// Set for 0.5 s after a failed purchase so OnClickBuyChapter ignores repeated clicks while the
    /// error feedback plays.
    /// </summary>
    private bool m_errorAnimLock;
    /// <summary>
    /// True while AnimUnlock runs. Paging and back are ignored in that time.
    /// </summary>
    private bool m_inAnim;

    // Use this for initialization
    void Start()
    {
        // Chapter 0 is forced open before Initialize reads ChaptersUnlocked, so the first page
        // never shows a lock.
        if (!PlayerGameplay.Instance.ChaptersUnlocked.Contains(0))
        {
            PlayerGameplay.Instance.ChaptersUnlocked.Add(0);
        }

        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);

        if (BackbtnManager.Instance != null)
        {
            BackbtnManager.Instance.RegisterBackAction(ApplyBack);
        }

        SetTextGems(PlayerGameplay.Instance.Gems.ToString());
        TranslationBase.SetTextAlreadyTranslated(TextCrowns, PlayerGameplay.Instance.Crowns.ToString());

        // Integer division: for example, 12 adventures with 5 selectors gives 2 pages, and
        // adventures 10 and 11 get no page.
        m_pagesCount = AdventureManager.Instance.AdventuresAvailable.Count / AdventureSelectors.Count;

        Initialize();

        // Tutorial step 0 leaves only the first adventure clickable, with a hand pointer on it and
        // the navigation buttons greyed and disabled. This runs after Initialize, so it overrides
        // any enabling done there.
        if (PlayerGameplay.Instance.TutorialStep == 0)
        {
            GameObject handUI = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            handUI.transform.SetParent(AdventureSelectors[0].transform, false);
            handUI.transform.localPosition = new Vector3(16, -8, 0);
            foreach (AdventureSelectorUI adventureSelectorUI in AdventureSelectors)
            {
                if (adventureSelectorUI != AdventureSelectors[0])
                {
                    adventureSelectorUI.Disable();
                }
            }

            GraphicsTool.DarkenUI(ButtonNextPage.gameObject);
            GraphicsTool.DarkenUI(ButtonBack.gameObject);
            GraphicsTool.DarkenUI(ButtonPreviousPage.gameObject);

            ButtonNextPage.interactable = false;
            ButtonPreviousPage.interactable = false;
            ButtonBack.interactable = false;
        }
        else if (PlayerGameplay.Instance.TutorialStep == 3)
        {
            GameObject handUI = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            handUI.transform.SetParent(AdventureSelectors[1].transform, false);
            handUI.transform.localPosition = new Vector3(16, -8, 0);

            for (int i = 0; i < AdventureSelectors.Count; i++)
            {
                if (i != 1)
                {
                    AdventureSelectors[i].Disable();
                }
            }

            GraphicsTool.DarkenUI(ButtonNextPage.gameObject);
            GraphicsTool.DarkenUI(ButtonPreviousPage.gameObject);
            GraphicsTool.DarkenUI(ButtonBack.gameObject);

            ButtonNextPage.interactable = false;
            ButtonPreviousPage.interactable = false;
            ButtonBack.interactable = false;
        }

        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMenu);
    }

    private void SetTextGems(string text)
    {
        TranslationBase.SetTextAlreadyTranslated(TextGems, text);
    }

    private void Initialize()
    {
        // Runs before the selectors are bound, so compositions of a page already open by crowns
        // are granted as soon as the page is shown.
        UnlockCompositions();

        int index = 0;
        foreach (AdventureSelectorUI adventureSelector in AdventureSelectors)
        {
            // Selector i shows adventure s_currentFirstIndex + i, so AdventuresAvailable needs at
            // least (page + 1) * selector count entries.
            adventureSelector.Initialize(OnClickAdventure,
                AdventureManager.Instance.AdventuresAvailable[s_currentFirstIndex + index]);
            // Seed -1 marks a random-class adventure. StartAdventure checks the same value to
            // route to team building.
            if (AdventureManager.Instance.AdventuresAvailable[s_currentFirstIndex + index].Seed == -1)
                adventureSelector.SetSpecialAdventureSprites(RandomClassSprite);
            index++;
        }

        // With no crowns yet on the first page, only the first adventure stays enabled.
        if (PlayerGameplay.Instance.Crowns == 0 && s_currentPage == 0)
        {
            for (int i = 1; i < AdventureSelectors.Count; i++)
            {
                AdventureSelectors[i].Disable();
            }
        }

        TranslationBase.SetTextAlreadyTranslated(TextPageCount, (s_currentPage + 1) + " / " + m_pagesCount);

        // There are three outcomes. A chapter that is already unlocked hides the lock. With enough
        // crowns, the chapter is recorded as unlocked, and if UnlockChapterAnimation is above zero
        // the lock is shown and then animated away while the counter is decremented. Otherwise the
        // gem price and crown progress are written and the lock stays.
        if (PlayerGameplay.Instance.ChaptersUnlocked.Contains(s_currentPage))
        {
            LockChapter.SetActive(false);
        }
        else if (PlayerGameplay.Instance.Crowns >= AdventureManager.Instance.CrownsWanted[s_currentPage])
        {
            if (!PlayerGameplay.Instance.ChaptersUnlocked.Contains(s_currentPage))
            {
                PlayerGameplay.Instance.ChaptersUnlocked.Add(s_currentPage);
            }

            if (PlayerGameplay.Instance.UnlockChapterAnimation > 0)
            {
                ShowLock();
                PlayerGameplay.Instance.UnlockChapterAnimation--;
                StartCoroutine(AnimUnlock());
            }
            else
            {
                LockChapter.SetActive(false);
            }
        }
        else
        {
            TranslationBase.SetTextAlreadyTranslated(TextGemsPrice, GetPriceForChapter().ToString());
            TranslationBase.SetTextAlreadyTranslated(TextCrownsNeeded,
                PlayerGameplay.Instance.Crowns + " / " + AdventureManager.Instance.CrownsWanted[s_currentPage]);
            ShowLock();
        }

        // The background prefab is loaded by name from Resources/Environments. The previous
        // instance is destroyed first, so only one background exists at a time. It is then scaled
        // up five times.
        GameObject bg = Resources.Load("Environments/" + AdventureManager.Instance.ChapterBackground[s_currentPage]) as
            GameObject;
        if (m_background != null)
        {
            Destroy(m_background);
        }

        m_background = Instantiate(bg);
        m_background.transform.localScale = Vector3.one * 5;

        // Called on every page change, so run effects reachable with the current crowns are
        // granted again if missing.
        UnlockRunEffect();
    }

    /// <summary>
    /// For an available adventure, a non-empty RunEffects list opens the run-effect canvas;
    /// otherwise the run starts at once. For an unavailable one, an AdventureState with its
    /// LevelIndex is appended and saved, the selector is marked available, and the gem text is
    /// refreshed.
    /// </summary>
    private void OnClickAdventure(AdventureSelectorUI adventureUI, AdventureInformation m_aventureInfos)
    {
        if (adventureUI.Available)
        {
            SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01");

            if (m_aventureInfos.RunEffects.Count != 0)
            {
                CanvasRunEffect.gameObject.SetActive(true);
                CanvasRunEffect.Initialize(m_aventureInfos, true);
            }
            else
            {
                StartAdventure(m_aventureInfos);
            }
        }
        else
        {
            GlobalSave.Types.AdventureState state = new GlobalSave.Types.AdventureState();
            state.LevelIndex = m_aventureInfos.LevelIndex;
            PlayerGameplay.Instance.AdventuresStates.Add(state);

            SaveManager.Instance.SaveGlobal();
            adventureUI.SetAvailable();

            SetTextGems(PlayerGameplay.Instance.Gems.ToString());
        }
    }

    public void NextPage()
    {
        if (m_inAnim)
        {
            return;
        }

        // Wraps from the last page to the first. Otherwise it moves one page on: with 5 selectors,
        // going from page 0 to page 1 moves the first index from 0 to 5.
        if (s_currentPage == m_pagesCount - 1)
        {
            s_currentFirstIndex = 0;
            s_currentPage = 0;
        }
        else
        {
            s_currentFirstIndex += AdventureSelectors.Count;
            s_currentPage++;
        }

        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01");
        Initialize();
    }

    public void PreviousPage()
    {
        if (m_inAnim)
        {
            return;
        }

        // Wraps from page 0 to the last page. With 5 selectors and 3 pages, this gives page 2 and
        // first index 10. The clamp keeps the index from going below zero.
        if (s_currentPage == 0)
        {
            s_currentPage = m_pagesCount - 1;
            s_currentFirstIndex = AdventureSelectors.Count * s_currentPage;
        }
        else
        {
            s_currentPage--;
            s_currentFirstIndex -= AdventureSelectors.Count;
            if (s_currentFirstIndex < 0)
            {
                s_currentFirstIndex = 0;
            }
        }

        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01");
        Initialize();
    }

    /// <summary>
    /// Resets the overlay to fully visible and rewinds every lock sprite to frame 0, so AnimUnlock
    /// can play from the start.
    /// </summary>
    private void ShowLock()
    {
        LockChapter.SetActive(true);
        BuyGroup.alpha = 1;
        GreyedBG.CrossFadeAlpha(1, 0, true);
        foreach (SpriteAnimation spriteAnimation in Animations)
        {
            spriteAnimation.SetSprite(0);
        }
    }

    /// <summary>
    /// Fades the buy group and grey backdrop over 0.2 s, plays each lock sprite once, then hides
    /// the lock about 1.4 s after the start. Navigation stays blocked for that time through
    /// m_inAnim.
    /// </summary>
    IEnumerator AnimUnlock()
    {
        m_inAnim = true;
        LeanTween.alphaCanvas(BuyGroup, 0, 0.2f);
        GreyedBG.CrossFadeAlpha(0, 0.2f, false);
        yield return new WaitForSeconds(0.2f);
        foreach (SpriteAnimation spriteAnimation in Animations)
        {
            spriteAnimation.PlayOnce();
        }

        yield return new WaitForSeconds(1.2f);
        LockChapter.SetActive(false);
        m_inAnim = false;
    }

    /// <summary>
    /// Static so it can also be called outside this scene. The global save is written before a new
    /// RunSave replaces the current one. Worlds holds 1-based numbers: Worlds[0] = 1 gives
    /// WorldIndex 0. Run effects are stored as their int values.
    /// </summary>
    public static void StartAdventure(AdventureInformation infos)
    {
        AdventureManager.Instance.CurrentAdventure = infos;
        SaveManager.Instance.SaveGlobal();

        SaveManager.Instance.CurrentRunSave = new RunSave();

        SaveManager.Instance.CurrentRunSave.WorldIndex = infos.Worlds[0] - 1;
        SaveManager.Instance.CurrentRunSave.WorldDifficulty = infos.WorldDifficulty;
        SaveManager.Instance.CurrentRunSave.ItemsPowerPool = infos.ItemsPowerPool;
        foreach (RunEffectType effectType in infos.RunEffects)
        {
            SaveManager.Instance.CurrentRunSave.RunEffectIndexes.Add((int) effectType);
        }

        // Removes the back action that Start registered before the scene changes.
        BackbtnManager.Instance.DePopBackAction();

        // Random-class adventures go to team building. Fixed ones set the stored composition and
        // heroes first, then go to MainGameplay while TutorialStep is 0 or 1, and to
        // PrepareAdventure after that.
        if (infos.Seed == -1)
        {
            GameTools.LoadScene("TeamBuilding");
        }
        else
        {
            PlayerGameplay.Instance.SetComposition(infos.Composition);
            PlayerGameplay.Instance.InitializeHeroes();

            GameTools.LoadScene(PlayerGameplay.Instance.TutorialStep <= 1 ? "MainGameplay" : "PrepareAdventure");
        }
    }

    public void OnClickBack()
    {
        if (m_inAnim)
        {
            return;
        }

        // Hands the back press to BackbtnManager instead of loading the menu directly.
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyBack()
    {
        GameTools.LoadScene("MainMenu");
    }

    public void OnClickBuyChapter()
    {
        if (m_errorAnimLock)
        {
            return;
        }

        int priceForChapter = GetPriceForChapter();
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01");

        // Not enough gems: the lock shakes, the price text flashes, and buying is blocked for 0.5
        // s.
        if (PlayerGameplay.Instance.Gems < priceForChapter)
        {
            BaseGameEvent.ShakeItemBig(LockShakeItem, this, 0);
            StartCoroutine(BaseGameEvent.TextErrorAnim(TextGemsPrice, 2, Color.black));

            StartCoroutine(ErrorAnimLockDelay());
            return;
        }

        // On success, the chapter is recorded, run effects are granted, gems are spent and two
        // analytics events are sent. The unlock animation then plays, and the gem text and
        // compositions are refreshed.
        PlayerGameplay.Instance.ChaptersUnlocked.Add(s_currentPage);
        UnlockRunEffect();

        PlayerGameplay.Instance.RemoveGems(priceForChapter);

        AnalyticsTool.UnlockChapter(s_currentPage, priceForChapter, PlayerGameplay.Instance.Crowns,
            PlayerGameplay.Instance.TimePlayed, PlayerGameplay.Instance.GemsSinceInstall);
        AnalyticsTool.UnlockChapterWithCrown(s_currentPage, PlayerGameplay.Instance.Crowns,
            PlayerGameplay.Instance.TimePlayed, PlayerGameplay.Instance.GemsSinceInstall);

        StartCoroutine(AnimUnlock());

        SetTextGems(PlayerGameplay.Instance.Gems.ToString());
        UnlockCompositions();
    }

    IEnumerator ErrorAnimLockDelay()
    {
        m_errorAnimLock = true;
        yield return new WaitForSeconds(0.5f);
        m_errorAnimLock = false;
    }

    /// <summary>
    /// Walks AdventuresAvailable in order and treats every five entries as one chapter (page =
    /// count / 5). It stops at the first adventure whose chapter needs more crowns than the player
    /// has, and adds each run effect not yet unlocked. For example, with 12 crowns and CrownsWanted
    /// {0, 10, 20}, adventures 0 to 9 are processed. Only crowns are checked, not ChaptersUnlocked.
    /// </summary>
    public static void UnlockRunEffect()
    {
        int count = 0;
        int page = 0;

        foreach (AdventureInformation adventure in AdventureManager.Instance.AdventuresAvailable)
        {
            if (PlayerGameplay.Instance.Crowns < AdventureManager.Instance.CrownsWanted[page])
            {
                break;
            }

            if (AdventureManager.Instance.AdventuresAvailable[count].RunEffects.Count != 0)
            {
                foreach (RunEffectType effect in AdventureManager.Instance.AdventuresAvailable[count].RunEffects)
                {
                    if (!PlayerGameplay.Instance.RunEffectsUnlocked.Contains((int) effect))
                    {
                        PlayerGameplay.Instance.AddRunEffect((int) effect);
                    }
                }
            }

            count++;
            page = count / 5;
        }
    }

    /// <summary>
    /// Goes over the five adventures from s_currentFirstIndex. If the page is reachable by crowns
    /// or already unlocked, each CompositionID not yet in CompositionsUnlocked is added. The
    /// condition is the same on every pass.
    /// </summary>
    private void UnlockCompositions()
    {
        for (int i = 0; i < 5; i++)
        {
            if (PlayerGameplay.Instance.Crowns >= AdventureManager.Instance.CrownsWanted[s_currentPage] ||
                PlayerGameplay.Instance.ChaptersUnlocked.Contains(s_currentPage))
            {
                int index = s_currentFirstIndex + i;
                AdventureInformation adventureInformation = AdventureManager.Instance.AdventuresAvailable[index];

                if (!PlayerGameplay.Instance.CompositionsUnlocked.Contains(adventureInformation.CompositionID))
                {
                    Debug.Log("Add composition " + adventureInformation.CompositionID);
                    PlayerGameplay.Instance.CompositionsUnlocked.Add(adventureInformation.CompositionID);
                }
            }
        }
    }

    /// <summary>
    /// The price is zero for the first chapter and when crowns already meet the target. Otherwise
    /// it is PriceMax * (1 - (crowns/target)^2.5) / (1 - (previousTarget/target)^2.5), so at
    /// exactly the previous chapter's target it equals PriceMax.
    /// </summary>
    private int GetPriceForChapter()
    {
        if (s_currentPage == 0)
        {
            return 0;
        }

        int currentChapterCrownWanted = AdventureManager.Instance.CrownsWanted[s_currentPage];
        int previousChapterCrownWanted = AdventureManager.Instance.CrownsWanted[s_currentPage - 1];

        if (PlayerGameplay.Instance.Crowns >= currentChapterCrownWanted)
        {
            return 0;
        }

        int maxPrice = AdventureManager.Instance.PriceMax[s_currentPage];
        int numerator = PlayerGameplay.Instance.Crowns;

        float percentCrowns = numerator / (float) currentChapterCrownWanted;
        float percentPreviousCrowns = previousChapterCrownWanted / (float) currentChapterCrownWanted;
        float percentPow = Mathf.Pow(percentCrowns, 2.5f);
        float percentPowPrevious = Mathf.Pow(percentPreviousCrowns, 2.5f);
        // Example: PriceMax 1000, target 20, previous target 10 and 15 crowns give 1000 * 0.513 /
        // 0.823 ≈ 623, which rounds to 650. A price that is already a multiple of 50, such as 600,
        // still rises to 650.
        int price = (int) (maxPrice * (1f - percentPow) / (1f - percentPowPrevious));

        //round of at upper 50
        price = price + 50 - price % 50;
        return price;
    }
}
