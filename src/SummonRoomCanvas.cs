/*
 * Plays the gem-spending summon animation and then reveals the summoned leaders. Initialize starts
 * the sound, shows the player's gems plus the price, and starts SummonAnimation, which spawns gems
 * in steps that each lower the displayed counter. Each primary gem reports back through
 * OnGemDestroy, whose count drives the lightning and background-speed stages. Once all primary
 * gems have finished, LeaderRoutine shows one loot canvas per leader, waits for each to be
 * destroyed, then destroys this canvas. A tap while m_canSkip is true jumps straight to the leader
 * reveal through Skip.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SummonRoomCanvas : MonoBehaviour
{
    public Transform Root;
    
    public ActorViewUIStandAlone LightningView;
    public SpriteAnimation BackgroundAnimation;
    
    public int Price = 100;
    [Header("--- Gems")]
    [Space(5)]
    public UIMoveSpiral GemPrefab;
    public TextMeshProUGUI TextGems;
    public Transform GemParent;
    public Transform GemStartingPoint;
    public Transform GemEndPoint;
    public float DelayGems = 0.5f;
    public float DelayShadowGems = 0.1f;
    
    private bool m_canSkip;
    private int m_gemDestroyed;
    private int m_gemCount;
    private int m_gemCounter;
    private GameObject m_prefabLootLeader;
    private Coroutine m_gemsRoutine;
    private LeaderSummon[] m_leaders;
    private FMOD.Studio.EventInstance m_summonSound;
    private List<GameObject> m_gems = new List<GameObject>();
    

    public void Initialize(GameObject prefab, int price, params LeaderSummon[] leaders)
    {
        m_summonSound = SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Hero_summon_01");
        m_prefabLootLeader = prefab;
        m_leaders = leaders;
        SetGemCounter((int)PlayerGameplay.Instance.Gems + price);
        // The handle is kept so Skip can stop this routine.
        m_gemsRoutine = StartCoroutine(SummonAnimation(price));
    }

    IEnumerator LeaderRoutine(params LeaderSummon[] leaders)
    {
        for (int i = 0; i < leaders.Length; i++)
        {
            LeaderSummon leader = leaders[i];
            GameObject obj = Instantiate(m_prefabLootLeader);
            LeaderLootCanvas leaderLootCanvas = obj.GetComponent<LeaderLootCanvas>();
            leaderLootCanvas.Initialize(leader.Instance, leader.IsDuplicate);
            // A short delay, then the background calms and the lightning hides while the loot
            // canvas is on screen.
            yield return new WaitForSeconds(0.24f);
            BackgroundAnimation.Timer = 0.15f;
            LightningView.gameObject.SetActive(false);
            // Unity's overloaded null check becomes true once the loot canvas component is
            // destroyed, so the next leader waits until the current one is dismissed.
            while (leaderLootCanvas != null)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        
        Destroy(gameObject);
    }

    public void SetGemCounter(int newCount)
    {
        m_gemCounter = newCount;
        TextGems.text = m_gemCounter.ToString();
    }
    
    IEnumerator SummonAnimation(int price)
    {
        m_canSkip = true;
        // Splits the price into about ten steps. Price 100 gives spend 10 and 10 gems, so the
        // counter falls by exactly 100. Price 105 still gives spend 10 and 10 gems, so the counter
        // ends 5 above where it started minus the price. A price below 10 gives spend 0 and 10
        // gems that leave the counter unchanged.
        int spend = price / 10;
        if(spend == 0)
            m_gemCount = 10;
        else
            m_gemCount = price / spend;
        m_gemDestroyed = 0;

        if (LightningView != null)
        {
            LightningView.gameObject.SetActive(false);
            LightningView.SetState("PartOne");
        }

        if (BackgroundAnimation != null)
        {
            BackgroundAnimation.Timer = 0.15f;
        }
        
        for (int i = 0; i < m_gemCount; i++)
        {
            SetGemCounter(m_gemCounter - spend);
            // Each gem runs in its own coroutine, so this loop keeps a fixed DelayGems pace.
            StartCoroutine(CreateGem());
            if (i == 0)
            {
                BaseGameEvent.ShakeItemSmallLong(Root, this, 0.5f, 1.5f);
            }
            yield return new WaitForSeconds(DelayGems);
        }

        // Only the first gem of each pair has OnEndAnim set, so m_gemDestroyed reaches m_gemCount
        // when every primary gem's spiral has ended.
        while (m_gemDestroyed != m_gemCount)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);
        
        m_canSkip = false;
        // Only the first leader entry is checked; a null there leads straight to destroying the
        // canvas.
        if (m_leaders[0] != null)
        {
            StartCoroutine(LeaderRoutine(m_leaders));
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnGemDestroy()
    {
        m_gemDestroyed++;
        if (LightningView == null || BackgroundAnimation == null)
            return;

        // Stages are keyed to the count. The first finished gem fades the lightning in. The
        // halfway count (5 of 10) speeds up the background and switches to PartTwo. The last one
        // sets PartThree with a stronger shake.
        if (m_gemDestroyed == 1)
        {
            LightningView.gameObject.SetActive(true);
            // A zero-duration fade to alpha 0 comes first, so the following 0.3 s fade starts from
            // invisible.
            LightningView.ImageComponent.CrossFadeAlpha(0f, 0f, true);
            LightningView.ImageComponent.CrossFadeAlpha(1, 0.3f, false);
        }

        if (m_gemDestroyed == m_gemCount/2)
        {
            BackgroundAnimation.Timer = 0.11f;
            LightningView.SetState("PartTwo");
        }

        if (m_gemDestroyed == m_gemCount)
        {
            BaseGameEvent.ShakeItemSmallLong(Root, this, 6, 1.5f);
            BackgroundAnimation.Timer = 0.08f;
            LightningView.SetState("PartThree");
        }
    }

    IEnumerator CreateGem()
    {
        UIMoveSpiral currentGem = Instantiate(GemPrefab, GemParent);
        currentGem.StartPosition = GemStartingPoint.transform.position;
        currentGem.EndPosition = GemEndPoint.transform.position;
        currentGem.OnEndAnim = OnGemDestroy;
        currentGem.StartAnim();
        
        m_gems.Add(currentGem.gameObject);
        yield return new WaitForSeconds(DelayShadowGems);
        
        // The second gem is a half-transparent trailing copy parented to the start point, with no
        // end callback, so it never counts toward m_gemDestroyed.
        currentGem = Instantiate(GemPrefab, GemStartingPoint);
        currentGem.StartPosition = GemStartingPoint.transform.position;
        currentGem.EndPosition = GemEndPoint.transform.position;
        currentGem.SetAlpha(0.5f);
        currentGem.StartAnim();
        m_gems.Add(currentGem.gameObject);
    }

    private void Update()
    {
        if (m_canSkip && InputsManager.Instance.InputScreen0.OnDown)
        {
            Skip();
        }
    }

    void Skip()
    {
        // Stopping SummonAnimation keeps it from starting LeaderRoutine a second time; gem
        // coroutines that have already started keep running.
        if (m_gemsRoutine != null)
            StopCoroutine(m_gemsRoutine);
        
        for (int i = m_gems.Count - 1; i >= 0; i--)
        {
            Destroy(m_gems[i]);
            m_gems.RemoveAt(i);
        }
        
        m_summonSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        
        if (LightningView != null)
            LightningView.gameObject.SetActive(false);
        // Jumps the counter to the real gem total instead of finishing the countdown.
        SetGemCounter((int)PlayerGameplay.Instance.Gems);
        if (m_leaders[0] != null)
            StartCoroutine(LeaderRoutine(m_leaders));
        else
            Destroy(gameObject);
        m_canSkip = false;
    }
}
