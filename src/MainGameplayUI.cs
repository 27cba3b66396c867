/*
 * Central gameplay UI singleton: Awake stores it in the static Instance that the methods here
 * reach through. It drives the gold counter, which shows a faked running total while coin
 * animations play. It also runs the inventory and item-found canvases, confirmation popups, pause
 * and quit, screen fades, enemy life bars and floating combat text. Pausing sets Time.timeScale to
 * 0, so only tweens marked to ignore time scale keep moving while paused. Escape toggles pause
 * only when the back-button manager reports that its stack is empty.
 */
using Assets.Scripts.GameEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainGameplayUI : MonoBehaviour
{
    // This allows the MainGameplayUI to be accessed from any other script
    public static MainGameplayUI Instance;

    #region Public members

    public Canvas Canvas;

    public EnemyLifebar EnemyLifebar;
    public EnemyLifebar[] EnemyLifebars;
    public GameObject ChooseDestinationParent;
    public GameObject ParentLifeBars;
    public Transform[] MapPositions;
    public TMP_Text TextEnemyName;
    public TextMeshProUGUI TextGold;
    public GameObject ButtonGo;
    public GameObject PanelNormal;
    public GameObject PanelLittleVictory;
    public TMP_Text TextGoldWon;
    public Transform TransformGoldImage;
    public TMP_Text TextTimer;
    public TMP_Text TextCurrentLevel;
    public GameObject PauseMenu;
    public CanvasItemFound CanvasItemFound;
    public CanvasInventory CanvasInventory;
    public GameObject NextWorld;
    public TextMeshProUGUI TextWorld;
    public CanvasGameOver CanvasGameOver;
    /// <summary>
    /// When false, CloseInventory does nothing. CloseCanvasItemFound does not check it.
    /// </summary>
    public bool CanCloseItemFound = true;
    public GameObject PrefabDebugText;
    public GameObject[] PrefabVictoryParticles;
    public Image BlackScreen;
    public Image OverflowBackground;
    /// <summary>
    /// Set to true by ForceNextItemFound. Nothing in this class clears it.
    /// </summary>
    public bool ForceNextItem = false;

    public SpecialEventUI BenedictionUI;
    public SpecialEventUI MaledictionUI;
    public Button ButtonTeam;
    private bool m_isInMenu;
    private bool m_pause = false;
    public bool IsPaused { get { return m_pause; } }
    public bool IsInMenu { get { return m_isInMenu; } }
    /// <summary>
    /// The gold value shown during coin animations, and how many FakeUpdateGold calls are still
    /// expected.
    /// </summary>
    private int m_fakedAmount;
    private int m_fakedCount;
    #endregion

    /// <summary>
    /// Besides toggling interactivity, lightens or darkens the button so that its look matches its
    /// state.
    /// </summary>
    public void SetTeamActiveState(bool state)
    {
        ButtonTeam.interactable = state;
        if(state)
            GraphicsTool.LightenUI(ButtonTeam.gameObject);
        else
            GraphicsTool.DarkenUI(ButtonTeam.gameObject);
    }
    /// <summary>
    /// Awake runs before any Start on scene load, so Instance is set before Start calls UpdateGold.
    /// The timer text starts hidden.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        TextTimer.enabled = false;
        PanelNormal.SetActive(true);
    }
    private void Start()
    {
        EnemyLifebar.Hide();

        UpdateGold();
    }

    public void ShowGo()
    {
        // Skipped while the small victory panel is shown. The button jumps to local y 120 and
        // tweens back to its authored y over 0.2 s, unscaled so that it moves even while paused.
        if(PanelLittleVictory.activeSelf)return;
        Instance.ButtonGo.SetActive(true);
        // The current y is read before the jump, so the tween returns to the authored position.
        float goal = Instance.ButtonGo.transform.localPosition.y;
        Instance.ButtonGo.transform.SetLocalY(120);
        LeanTween.moveLocalY(Instance.ButtonGo.gameObject, goal, 0.2f).setEaseOutCubic().setIgnoreTimeScale(true);
    }

    /// <summary>
    /// Uses the same slide-in as ShowGo, but from y 180 over 0.8 s, and then starts the particle
    /// burst.
    /// </summary>
    public void ShowLittleVictory()
    {
        PanelLittleVictory.SetActive(true);
        float goal = PanelLittleVictory.transform.localPosition.y;
        PanelLittleVictory.transform.SetLocalY(180);
        LeanTween.moveLocalY(PanelLittleVictory, goal, 0.8f).setEaseOutCubic().setIgnoreTimeScale(true);
        StartCoroutine(VictoryParticlesAnimation());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so with timeScale 0 the delay doesn't end until play
    /// resumes. Then moneyWon coins animate from the won-gold text to the gold counter.
    /// </summary>
    public IEnumerator GoldAnim(int moneyWon, float delay, bool gain)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(GameTools.PiecesAnimation(TextGold.transform, TextGoldWon.transform.position, TextGold.transform.position, new Vector3(0.5f, -1), moneyWon, gain));
    }

    /// <summary>
    /// Works as a toggle. Pressing while the inventory is open goes through CheckItemPlaced, which
    /// may ask for confirmation. Otherwise it opens and initializes the inventory.
    /// </summary>
    public void OpenInventory()
    {
		if(CanvasInventory.gameObject.activeSelf)
        {
            CheckItemPlaced();
            return;
        }
		CanvasInventory.gameObject.SetActive(true);
        CanvasInventory.Initialize(true);
    }

    public void CloseInventory()
    {
        // Both canvases and the menu flag are left as they are while CanCloseItemFound is false.
        if(CanCloseItemFound)
        {
            CanvasItemFound.gameObject.SetActive(false);
		    CanvasInventory.gameObject.SetActive(false);
            Instance.SetIsMenu(false);
        }
		
    }

    public void CheckItemPlaced()
    {
        // The confirmation is asked only when the item-found canvas is showing and its slot still
        // holds an item. A "no" leaves everything open.
        if(CanvasItemFound.gameObject.activeSelf && CanvasItemFound.ItemSlot.HasItem())
        {
            // Lose Item found if next level
            ShowConfirmationPanel("POPUP_LOSE_ITEM_FOUND", ForceNextItemFound);
        }
        else
        {
            ForceNextItemFound();
        }
    }

    /// <summary>
    /// The flag is set before the close is attempted, so it stays true even when CanCloseItemFound
    /// blocks the close.
    /// </summary>
    private void ForceNextItemFound()
    {
        ForceNextItem = true;
        CloseInventory();
    }

    /// <summary>
    /// Shows the player's real gold, as FakeUpdateGold does once its coin animations are done.
    /// </summary>
    public void UpdateGold()
    {
        TextGold.text = PlayerGameplay.Instance.Gold.ToString();
    }

    /// <summary>
    /// Each call adds amount to the shown total and counts one pending animation down. At zero or
    /// below the count resets to 0 and the real gold replaces the faked total. Example:
    /// SetFakeGoldAmount(100), AddFakedCount(3), then three calls with 5 show 105, 110 and then the
    /// real gold.
    /// </summary>
    public void FakeUpdateGold(int amount)
    {
        m_fakedAmount += amount;
        TextGold.text = m_fakedAmount.ToString();
        
        m_fakedCount -= 1;
        if(m_fakedCount <= 0)
        {
            m_fakedCount = 0;
            TextGold.text = PlayerGameplay.Instance.Gold.ToString();
        }
    }

    /// <summary>
    /// Sets the base that FakeUpdateGold adds to. Call it before the coin animations begin.
    /// </summary>
    public void SetFakeGoldAmount(int amount)
    {
        m_fakedAmount = amount;
    }

    /// <summary>
    /// Raises the number of FakeUpdateGold calls that must arrive before the real gold is shown.
    /// </summary>
    public void AddFakedCount(int amount)
    {
        m_fakedCount += amount;
    }

    /// <summary>
    /// Optional callback run at the start of ClickNextLocation. It stays set until
    /// ClearOnNextLocation or another SetOnNextLocation replaces it.
    /// </summary>
    private Action m_onNextLocation;
    /// <summary>
    /// Runs the callback first, then closes the inventory, which CanCloseItemFound can block. After
    /// that it shows the map and switches to the map music.
    /// </summary>
    public void ClickNextLocation()
    {
        if(m_onNextLocation != null)
            m_onNextLocation();

        CloseInventory();

        MainGameplay.Instance.GameHistory.ShowMap();

        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMap);
    }

    /// <summary>
    /// Unlike CloseInventory, this hides both canvases whatever CanCloseItemFound says, and it
    /// shows the normal panel again.
    /// </summary>
    public void CloseCanvasItemFound()
    {
        Instance.SetIsMenu(false);
        CanvasInventory.gameObject.SetActive(false);
        Instance.PanelNormal.SetActive(true);
        Instance.CanvasItemFound.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the inventory with a second true flag and sets the menu state before handing the item
    /// to the item-found canvas.
    /// </summary>
    public void ShowCanvasItemFound(HeroItem item)
    {
        Instance.CanvasItemFound.gameObject.SetActive(true);
        CanvasInventory.gameObject.SetActive(true);
        CanvasInventory.Initialize(true,true);
        Instance.SetIsMenu(true);
        Instance.CanvasItemFound.Initialize(item);
    }

    /// <summary>
    /// Each call instantiates a fresh confirmation canvas. Either action can be left null.
    /// </summary>
    public void ShowConfirmationPanel(string description, UnityAction actionYes = null, UnityAction actionNo = null)
    {
        var canvasConfirmationPrefab = ResourcesManager.Instance.Instantiate<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
        canvasConfirmationPrefab.Initialize(description,actionYes,actionNo);

    }

    /// <summary>
    /// Returns without showing anything when there is no special effect. Otherwise BenedictionUI or
    /// MaledictionUI shows the remaining fight count and the effect type cast to an int.
    /// </summary>
    public void ShowSpecialEffectUI()
    {
        var effect = MainGameplay.Instance.GetEventSpecialEffect();

        Debug.Log(effect);

        if(effect == null ) return;
        if(effect.IsBenediction())
        {
            StartCoroutine(BenedictionUI.Show(effect.RemainingFight, (int) effect.Type));
        }
        else
        {
            StartCoroutine(MaledictionUI.Show(effect.RemainingFight, (int) effect.Type));
        }
    }


    public bool CanvasItemFoundVisible()
    {
        return CanvasItemFound.gameObject.activeSelf;
    }

    /// <summary>
    /// STUN, MISS, NOTARGET, BLOCKED and any text containing MANA are blanked, yet the feedback
    /// object is still spawned and animated. Player feedback gets the player motion. Everything
    /// else gets the monster motion, which grows with numeric damage.
    /// </summary>
    public void AddTextFeedback(Vector3 position, string text, Color color, Vector3 scale, bool player=true, float horizontalOffset = 0.15f)
    {
        if(text == "STUN")text = string.Empty;
        if(text == "MISS") text = string.Empty;
        if(text.Contains("MANA")) text = string.Empty;
        if(text == "NOTARGET") text = string.Empty;
        if(text == "BLOCKED") text = string.Empty;
        var feedback = ResourcesManager.Instance.Instantiate<TextFeedback>(ResourcesCollection.Fight, ResourcesFight.TextFeedback);
        feedback.transform.position = position;
        feedback.Text.text = text;
        feedback.Text.color = color;

        if(player)
            StartCoroutine(FeedBackMovementPlayer(feedback.gameObject, feedback.Text, position, horizontalOffset));
        else
            StartCoroutine(FeedBackMovementMonster(feedback.gameObject,feedback.Text,position, horizontalOffset));
    }

    /// <summary>
    /// Starts from fully transparent black and tweens alpha to 1 over time seconds. The black
    /// screen stays active afterwards.
    /// </summary>
    public void FadeToBlack(float time=2f)
    {
        BlackScreen.gameObject.SetActive(true);
        BlackScreen.color = new Color(0, 0, 0, 0);
        LeanTween.alpha(BlackScreen.rectTransform, 1, time);
    }
    public void FadeToGame(float time=2f)
    {
        StartCoroutine(HideBlackScreen(time));
    }

    /// <summary>
    /// Spawns 25 particles, one every 0.05 s of scaled time, about 1.25 s in all. Each particle's
    /// angle is -π/2 ± 0.3 rad, so its direction has negative y. Speed is an integer from 10 to 59
    /// and x is an integer from -90 to 89, all at canvas y 120.
    /// </summary>
    public IEnumerator VictoryParticlesAnimation()
    {
        for(int i = 0; i < 25; i++)
        {
            // The integer overload of Random.Range excludes the upper bound, so the index is valid
            // whenever the array is not empty.
            int randomSprite = UnityEngine.Random.Range(0,PrefabVictoryParticles.Length        );
            float randomAngle = UnityEngine.Random.Range(-0.3f,0.3f) - Mathf.PI/2;
            GameObject part = Instantiate(PrefabVictoryParticles[randomSprite]);
            part.GetComponent<VictoryParticle>().Speed = UnityEngine.Random.Range(10,60);
            part.GetComponent<VictoryParticle>().Direction = new Vector3(Mathf.Cos(randomAngle), Mathf.Sin(randomAngle), 0);
            part.transform.SetParent(Canvas.transform, false);
            part.transform.localPosition = new Vector3(UnityEngine.Random.Range(-100 + 10, 100 - 10), 120);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Snaps the black screen to opaque, fades it to transparent over 2 seconds, and deactivates it
    /// once the 2-second wait ends.
    /// </summary>
    private IEnumerator HideBlackScreen(float time)
    {
        BlackScreen.color = new Color(0, 0, 0, 1);
        LeanTween.alpha(BlackScreen.rectTransform, 0, 2);
        yield return new WaitForSeconds(2);
        BlackScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// One enemy uses the single large bar and hides the group of multi bars. Any other count,
    /// empty included, hides the single bar and enables one multi bar per enemy. EnemyLifebars
    /// therefore needs at least as many entries as there are enemies. Bars past enemies.Count are
    /// not touched here.
    /// </summary>
    internal void SetLifeBars(List<EnemyView> enemies)
    {
        if(enemies.Count == 1)
        {
            EnemyLifebar.gameObject.SetActive(true);
            // All multi bars share one parent, which is shown or hidden through the first bar.
            EnemyLifebars[0].gameObject.transform.parent.gameObject.SetActive(false);
            EnemyLifebar.Initialize(enemies[0]);
        }
         else
         {
             EnemyLifebar.gameObject.SetActive(false);
             EnemyLifebars[0].gameObject.transform.parent.gameObject.SetActive(true);
            for(int i = 0; i < enemies.Count; i++)
            {
                MainGameplayUI.Instance.EnemyLifebars[i].gameObject.SetActive(true);
                EnemyLifebars[i].Initialize(enemies[i]);
                EnemyLifebars[i].MovingLifeBar = true;
            }
         }
    }

    internal void HideLifeBars()
    {
        EnemyLifebar.gameObject.SetActive(false);
        EnemyLifebars[0].gameObject.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Index must lie within EnemyLifebars. Only that one bar is hidden, and the group stays as it
    /// is.
    /// </summary>
    internal void HideLifeBar(int index)
    {
        EnemyLifebars[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts a world position to canvas coordinates centred on the canvas. The screen point is
    /// divided by the screen size, scaled by the canvas size and shifted by half of it. Example: on
    /// an 800x600 canvas a point at the screen centre maps to (0, 0), and one at the right edge
    /// gets x = 400. z is always 0.
    /// </summary>
    public Vector3 GetScreenPosition(Vector3 position)
    {
        float width = Canvas.gameObject.GetComponent<RectTransform>().sizeDelta.x;
        float height = Canvas.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        float percentX = (Camera.main.WorldToScreenPoint(position).x) / Screen.width;
        float percentY = (Camera.main.WorldToScreenPoint(position).y) / Screen.height;
        return new Vector3((width * percentX) - (width/2), (percentY*height)-(height/2));
    }

    public void SetIsMenu(bool value)
    {
        m_isInMenu = value;
    }

    /// <summary>
    /// Back toggles between Pause and ClickResume, depending on the current pause flag.
    /// </summary>
    public void OnPressBackAndroid()
    {
        if(m_pause)
            ClickResume();
        else
            Pause();
    }

    /// <summary>
    /// Freezes scaled time and pauses the achievement timers. The menu flag is set along with the
    /// pause flag.
    /// </summary>
    public void Pause()
    {
        m_isInMenu = true;
        m_pause = true;
        Time.timeScale = 0;
        PauseMenu.SetActive(true);

        AchievementsManager.Instance.ProgressTracker.PauseAllTimers();
    }

    /// <summary>
    /// Sets timeScale back to 1, not to any value it had before Pause.
    /// </summary>
    public void ClickResume()
    {
        PauseMenu.SetActive(false);
        m_isInMenu = false;
        m_pause = false;
        Time.timeScale = 1;
        AchievementsManager.Instance.ProgressTracker.ResumeAllTimers();
    }

    /// <summary>
    /// Clears the pause and menu flags and restores timeScale 1 before ending the run. Achievements
    /// are saved only when their manager exists. With the destination chooser active the run ends
    /// through GameOver. Otherwise every player group is force-killed.
    /// </summary>
    public void ClickQuit()
    {
        PauseMenu.SetActive(false);
        m_isInMenu = false;
        m_pause = false;
        Time.timeScale = 1;
        if(AchievementsManager.Instance != null)
        {
            AchievementsManager.Instance.ProgressTracker.SaveAchievements();
        }

        AnalyticsTool.LevelQuit();

        if(ChooseDestinationParent.activeSelf)
        {
            MainGameplay.Instance.GameOver();
        }
        else
        {
            foreach(var item in MainGameplay.Instance.PlayerGroups)
            {
                item.ForceKill();
            }
            
        }
    }

    public void SetOnNextLocation(Action action)
    {
        m_onNextLocation = action;
    }

    public void ClearOnNextLocation()
    {
        m_onNextLocation = null;
    }

    /// <summary>
    /// Unity also reports the Android back button as Escape. It is handled here only when
    /// BackbtnManager.Instance.IsBackEmpty is true.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(BackbtnManager.Instance.IsBackEmpty)
            {
                OnPressBackAndroid();
            }
        }
    }

    private IEnumerator FeedBackMovementPlayer(GameObject feedback, TextMeshPro text, Vector3 position, float xOffset)
    {
        // The offset magnitude is random between xOffset-0.1 and xOffset, with a random sign. With
        // the default 0.15 that gives 0.05 to 0.15 to the left or right.
        xOffset = UnityEngine.Random.Range(xOffset - 0.1f, xOffset) * UnityEngine.Mathf.Sign(UnityEngine.Random.Range(-1f, 1f));
        // Rises 0.25 over 0.5 s while drifting sideways for 1 s. It then drops to 0.1 below the
        // start, shrinks to 0.2 and fades alpha from 1 to 0 over 0.5 s.
        LeanTween.moveY(feedback, position.y+ 0.25f, 0.5f).setEaseOutSine();
        LeanTween.moveX(feedback, position.x + xOffset, 1.0f).setEaseOutSine();

        yield return new WaitForSeconds(0.5f);

        LeanTween.moveY(feedback, position.y - 0.1f , 0.5f).setEaseInSine();
        LeanTween.scale(feedback, new Vector3(0.2f,0.2f,0.2f), 0.5f).setEaseInSine();
        LeanTween.value(text.gameObject, (float value) => {
        text.color = new Color(text.color.r, text.color.g, text.color.b, value); }, 
        1.0f, 0.0f, 0.5f).setEaseInSine();
    }

    private IEnumerator FeedBackMovementMonster(GameObject feedback, TextMeshPro text, Vector3 position, float xOffset)
    {
        xOffset = UnityEngine.Random.Range(xOffset - 0.1f, xOffset) * UnityEngine.Mathf.Sign(UnityEngine.Random.Range(-1f, 1f));
        int dmg = 0;
        Vector3 scaleMax = new Vector3(1.1f,1.1f,1.1f);
        // Numeric text scales to 1 + |damage|/1000, clamped to the range 1 to 2, so 250 gives 1.25
        // and 1500 gives 2. Blanked or non-numeric text keeps 1.1.
        if(Int32.TryParse(text.text, out dmg))
        {
            dmg = Math.Abs(dmg);
            float scal = 1f + ((float)dmg/1000);
            scal = Mathf.Clamp(scal, 1f, 2f);
            scaleMax = new Vector3(scal,scal, scal);
        }

        // Rises faster than the player motion, over 0.3 s, while popping to scaleMax. It then
        // shrinks and fades the same way.
        LeanTween.moveY(feedback, position.y+ 0.25f, 0.3f).setEaseOutSine();
        LeanTween.moveX(feedback, position.x + xOffset, 0.8f).setEaseOutSine();
        LeanTween.scale(feedback,scaleMax , 0.3f).setEaseOutSine();


        yield return new WaitForSeconds(0.3f);

        LeanTween.moveY(feedback, position.y - 0.1f , 0.5f).setEaseInSine();
        LeanTween.scale(feedback, new Vector3(0.2f,0.2f,0.2f), 0.5f).setEaseInSine();
        LeanTween.value(text.gameObject, (float value) => {
        text.color = new Color(text.color.r, text.color.g, text.color.b, value); }, 
        1.0f, 0.0f, 0.5f).setEaseInSine();
    
    }
}
