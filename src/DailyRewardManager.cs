/*
 * Runs a daily reward chest: a cooldown end time is kept in TargetDate, and Update counts it down
 * onto the main menu timer text until the chest becomes available again. A claim goes through a
 * confirmation dialog, a time-cheat check through TimeCheatingDetector, and a rewarded ad. Only a
 * finished ad with no cheat detected grants gems, restarts the cooldown and plays the chest and
 * gem animation. The chest view and timer text are looked up lazily from MainMenuScene, so calls
 * that use them do nothing while that scene has no instance.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using TMPro;
using UnityEngine;

public class DailyRewardManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy removes its own component.
    /// </summary>
    public static DailyRewardManager Instance;

    public int DailyRewardAmount = 250;
    /// <summary>
    /// Cooldown length that SetNewDailyDate reads as x hours, y minutes and z seconds.
    /// </summary>
    public Vector3 DailyCooldown;

    public GameObject PrefabLittleGem;
    public GameObject PrefabLoadingUI;

    /// <summary>
    /// Set while a claim is in progress so repeated clicks are ignored. It is cleared on cancel, on
    /// either ad result, or when the cheat check did not start.
    /// </summary>
    private bool m_dailyLock;

    /// <summary>
    /// Result of the last cheat check; m_cheatCheckDone becomes true only once that check's
    /// callback has run.
    /// </summary>
    private bool m_hasCheated;
    private bool m_cheatCheckDone;
    /// <summary>
    /// True while the cooldown runs; Update does nothing while it is false.
    /// </summary>
    private bool m_cooldown;

    private const string m_zeroPadding = "D2";
    private TimeSpan m_timeLeft;
    private DateTime m_targetDate;

    private TextMeshProUGUI m_mainMenuDisplay;
    private ActorViewUIStandAlone m_chestView;

    public string TimeLeftString
    {
        get
        {
            m_timeLeft = TargetDate - DateTime.Now;
            // Whole days are folded into the hours, so hours can exceed 24: 1 day, 3 h, 5 min and
            // 9 s gives "27:05:09".
            return (m_timeLeft.Hours + (24 * m_timeLeft.Days)).ToString(m_zeroPadding) + ":" + m_timeLeft.Minutes.ToString(m_zeroPadding) + ":" + m_timeLeft.Seconds.ToString(m_zeroPadding);
        }
    }

    public bool IsAvailable
    {
        get
        {
            return !m_cooldown;
        }
    }

    public DateTime TargetDate
    {
        get
        {
            return m_targetDate;
        }

        set
        {
            m_targetDate = value;
        }
    }

    public void SetDate(int year, int month, int day, int hour, int minute, int second)
    {
        // A year of 1 or less, as in DateTime.MinValue, leaves the target and the cooldown
        // unchanged.
        if (year <= 1)
        {
            return;
        }

        TargetDate = new DateTime(year, month, day, hour, minute, second);
        // The cooldown starts even for a past date; the next UpdateCountdown then finds a negative
        // span and makes the reward available.
        m_cooldown = true;
    }

    public DateTime GetDate()
    {
        return TargetDate;
    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // Each resume runs a fresh check, which clears the previous result until its callback
            // fires.
            CheckCheat();
        }
    }

    public void OnEnable()
    {
        if (!m_cheatCheckDone)
        {
            CheckCheat();
        }
    }

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }
    }

    public void OnSceneLoad()
    {
        if (!m_cheatCheckDone)
        {
            CheckCheat();
        }

        // ChestIdleAnim reschedules itself, so this call starts its repeating loop.
        ChestMethod(ChestIdleAnim);
        ChestMethod(ChestIdle);

        if (IsAvailable)
        {
            // While on cooldown the text is left to Update, which writes the countdown every
            // frame.
            SetMainMenuText("DAILY_AVAILABLE");
        }
        else
        {
            ChestMethod(ChestEmpty);
        }
    }

    public void ResetCooldown()
    {
        m_cooldown = false;
    }

    public void SetNewDailyDate()
    {
        TargetDate = DateTime.Now;
        // With DailyCooldown (24, 0, 0) the next claim opens 24 hours from now.
        TargetDate = TargetDate.AddHours(DailyCooldown.x);
        TargetDate = TargetDate.AddMinutes(DailyCooldown.y);
        TargetDate = TargetDate.AddSeconds(DailyCooldown.z);
        m_cooldown = true;
    }

    public void Update()
    {
        if (!m_cooldown)
        {
            return;
        }

        UpdateCountdown();
    }

    private void UpdateCountdown()
    {
        m_timeLeft = TargetDate - DateTime.Now;

        if (m_timeLeft.TotalSeconds < 0)
        {
            // Once the target has passed, the timer shows the available text, the chest is shown
            // full, and clearing the flag stops further countdown updates.
            SetMainMenuText("DAILY_AVAILABLE");
            ChestMethod(ChestIdle);
            m_cooldown = false;
            return;
        }

        SetMainMenuText(TimeLeftString);
    }

    public void CheckCheat()
    {
        // Without a detector the flags keep their previous values, so an earlier result still
        // stands.
        if (TimeCheatingDetector.Instance == null)
        {
            return;
        }

        m_hasCheated = false;
        m_cheatCheckDone = false;
        // Flags are reset first so PreAdAnimation can wait on m_cheatCheckDone; the second
        // callback records a detected cheat.
        TimeCheatingDetector.Instance.ForceCheck(OnEndCheckCheat, () => OnEndCheckCheat(true));
    }

    public void ClickDailyReward()
    {
        if (Instance.IsAvailable && !m_dailyLock)
        {
            m_dailyLock = true;
            ChestMethod(ChestJump);
            // Confirming runs ShowAd; the other callback releases the lock so the player can click
            // again.
            MainMenuScene.ShowDailyConfirmation("DAILY_CONFIRMATION",ShowAd,ResetLock);
        }
    }

    private void ResetLock()
    {
        m_dailyLock = false;
    }

    private void ShowAd()
    {        
        StartCoroutine(PreAdAnimation());
    }

    private IEnumerator PreAdAnimation()
    {
        CheckCheat();
        GameObject goLoading = Instantiate(PrefabLoadingUI);

        // Continues only if the check has already finished or is still running. The UI is disabled
        // here and re-enabled by AdFail or AdSuccess.
        if (m_cheatCheckDone || TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            UIManager.Instance.SetInteractable(false);
            // Polls once per frame until OnEndCheckCheat has run.
            while (!m_cheatCheckDone)
            {
                yield return new WaitForEndOfFrame();
            }
            Destroy(goLoading);
            AdManager.Instance.ShowRewardedVideo(AdSuccess, AdFail, "Daily");
        }
        else
        {
            // Otherwise no ad is shown and the claim is cancelled.
            Destroy(goLoading);
            ResetLock();
        }
    }

    private void OnEndCheckCheat(bool cheated = false)
    {
        m_cheatCheckDone = true;
        m_hasCheated = cheated;
        Debug.Log("Has player cheated : " + cheated);
    }

    private void AdFail()
    {
        MainMenuScene.ShowConfirmationPanel("AD_NOAD", false, null, null);
        Debug.Log("The ad was skipped before reaching the end.");
        m_dailyLock = false;
        UIManager.Instance.SetInteractable(true);
    }

    private void AdSuccess()
    {
        Debug.Log("The ad was successfully shown.");
        m_dailyLock = false;
        UIManager.Instance.SetInteractable(true);

        // A detected cheat still uses up the ad but gives no gems and leaves the cooldown
        // unchanged.
        if (m_hasCheated)
        {
            MainMenuScene.ShowConfirmationPanel("AD_NOAD", false, null, null);
        }
        else
        {
            SetNewDailyDate();
            PlayerGameplay.Instance.AddGems(DailyRewardAmount, false);
            // Gems were already added, so the animation starts from the pre-reward total: with
            // 1000 gems after adding 250, it starts at 750.
            StartCoroutine(GemsAnimation((int)PlayerGameplay.Instance.Gems - DailyRewardAmount));
        }        
    }

    private IEnumerator GemsAnimation(int gemCount)
    {
        yield return new WaitForEndOfFrame();
        PlayerGameplay.Instance.UpdateGemsVisual(gemCount);
        Vector3 basePosition = m_chestView.transform.position;
        MainMenuScene.Instance.TextTimerDaily.gameObject.SetActive(false);
        // The chest moves and doubles in scale over 0.5 s; the 0.75 s wait lets both finish before
        // it opens.
        LeanTween.move(m_chestView.gameObject, MainMenuScene.Instance.ChestPlaceHolder.position, 0.5f).setEaseInOutQuad();
        LeanTween.scale(m_chestView.gameObject, Vector3.one*2f, 0.5f);
        yield return new WaitForSeconds(0.75f);
        ChestMethod(OpenChest);
        yield return new WaitForSeconds(1);
        ChestMethod(ChestEmpty);

        // Ten gems of 25 each count up 250, the default DailyRewardAmount. Each gem's running
        // total is shown when that gem lands.
        for (int i = 0; i < 10; i++)
        {
            gemCount += 25;
            Transform target = MainMenuScene.Instance.TextGem.transform;
            GameObject tempGem = Instantiate(PrefabLittleGem, target);
            tempGem.transform.position = MainMenuScene.Instance.ChestPlaceHolder.position;
            
            LeanTween.move(tempGem, target.position, 0.3f).setEaseInSine();

            // Starting from 750, the gems show 775, 800 and so on up to 1000.
            StartCoroutine(DestroyGem(tempGem, gemCount));
            yield return new WaitForSeconds(0.1f);
            
        }

        yield return new WaitForSeconds(0.3f);
        
        LeanTween.move(m_chestView.gameObject, basePosition, 0.3f).setEaseInOutQuad();
        LeanTween.scale(m_chestView.gameObject, Vector3.one, 0.3f);
        yield return new WaitForSeconds(0.3f);
        MainMenuScene.Instance.TextTimerDaily.gameObject.SetActive(true);
        PlayerGameplay.Instance.UpdateGemsVisual(-1);
    }

    private IEnumerator DestroyGem(GameObject gemGo, int gemCount)
    {
        // The 0.3 s wait matches the gem's flight time to the gem counter.
        yield return new WaitForSeconds(0.3f);
        PlayerGameplay.Instance.UpdateGemsVisual(gemCount);
        Destroy(gemGo);
    }

    public void ChestMethod(Action method)
    {
        if (MainMenuScene.Instance == null)
        {
            return;
        }

        // The chest view is taken once from the daily button's image and then cached; the action
        // runs only if the view was found.
        if (m_chestView == null)
        {
            m_chestView = MainMenuScene.Instance.ButtonDaily.image.GetComponent<ActorViewUIStandAlone>();
        }

        if (m_chestView != null)
        {
            method.Invoke();
        }
    }
    protected void OpenChest()
    {
        m_chestView.SetState("IdleOpenFull");
        m_chestView.PlayAction("Open", false);
    }

    protected void ChestIdleAnim()
    {
        if (m_chestView == null)
        {
            return;
        }

        // Scheduled before the early returns so the loop keeps running while the tutorial or a
        // cheat check skips the animation; only a missing chest view ends it.
        Invoke("ChestIdleAnim", UnityEngine.Random.Range(2.5f, 4f));

        if (PlayerGameplay.Instance.TutorialStep < 2)
        {
            return;
        }

        if (TimeCheatingDetector.Instance != null && TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            return;
        }

        if (IsAvailable)
        {
            m_chestView.SetState("IdleFull");

            // Integer Random.Range excludes its upper bound, so 0 and 1 are equally likely,
            // choosing between shine and jump.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                m_chestView.PlayAction("Shine", false);
            }
            else
            {
                m_chestView.PlayAction("Jump", false);
            }
        }
        else
        {
            m_chestView.SetState("IdleEmpty");
        }
    }

    protected void ChestIdle()
    {
        m_chestView.SetState("IdleFull");
    }

    protected void ChestJump()
    {
        m_chestView.PlayAction("Jump", false);
    }

    protected void ChestEmpty()
    {
        m_chestView.SetState("IdleEmpty");
    }

    protected void SetMainMenuText(string text)
    {
        if (MainMenuScene.Instance == null)
        {
            return;
        }

        // The timer text is cached on first use.
        if (m_mainMenuDisplay == null)
        {
            m_mainMenuDisplay = MainMenuScene.Instance.TextTimerDaily;
        }

        TranslationBase.SetText(m_mainMenuDisplay, text, string.Empty);
    }
}
