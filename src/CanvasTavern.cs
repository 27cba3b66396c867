/*
 * Runs the tavern stop between board locations. Initialize lines up the player's groups for
 * display, sets the translated labels, decides whether Rest is usable and may apply a free heal.
 * Recruit hides the main content and builds a recruit panel once, hosted by a CanvasMessage and
 * filled with priced offers through AddUnit; each purchase adds the hero and may list a
 * replacement offer. Closing the panel returns through OnRecruitHide, and Continue puts the groups
 * back on the board, saves, advances to the next location and destroys the tavern. At tutorial
 * index 1, a hand pointer and locked, darkened buttons force the order Recruit, buy the archer,
 * close, Continue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CanvasTavern : MonoBehaviour
{
    public TextMeshProUGUI TextTitle;
    public TextMeshProUGUI TextRecruit;
    public TextMeshProUGUI TextRest;
    public TextMeshProUGUI TextContinue;
    public TextMeshProUGUI TextAdReward;

    public GameObject TavernContent;

    public UnityEngine.UI.Button ButtonRest;
    public UnityEngine.UI.Button ButtonRecruit;
    public UnityEngine.UI.Button ButtonAd;
    public UnityEngine.UI.Button ButtonContinue;

    public GameObject PrefabFXRecruit;

    /// <summary>
    /// Set by ShakeGold and cleared half a second later, so repeated calls inside that window start
    /// no new animation.
    /// </summary>
    private bool m_isShaking;

    private GameObject m_canvasRecruit;
    private GameHistoryManager m_historyManager;
    private CanvasMessage m_canvasMessage;
    /// <summary>
    /// Set to 4, 5 or 6 when the panel is built. Both AddUnit and OnBuy decrement it, so initial
    /// offers use it up and each replacement costs two: with 5 and two initial offers it is 3, a
    /// purchase leaves 1, the next leaves -1, and later purchases add nothing.
    /// </summary>
    private int m_count = 0;
    /// <summary>
    /// Set by Heal, so Rest stays disabled for the rest of this visit even if gold and missing life
    /// would allow it.
    /// </summary>
    private bool m_hasHealed = false;

    private GameObject m_handTuto;
    private bool m_adWatched;

    /// <summary>
    /// Offers currently listed in the panel; AddUnit appends and OnBuy removes the bought one.
    /// </summary>
    private List<HeroInformation> m_infos = new List<HeroInformation>();

    private bool m_isTutorial;
    private List<GameObject> m_tutoFrontline = new List<GameObject>();

    public void Initialize(GameHistoryManager manager)
    {
        m_historyManager = manager;

        TranslationBase.SetText(TextTitle, "TAVERN_NAME");
        TranslationBase.SetText(TextRecruit, "TAVERN_RECRUIT");
        TranslationBase.SetText(TextRest, "TAVERN_REST");
        TranslationBase.SetText(TextContinue, "CONTINUE");
        SetHeroesDisplay();
        CheckHealAvailable();

        if (MainGameplay.Instance.FreeTavernHeal)
        {
            Heal(true);
        }

        MainGameplayUI.Instance.SetIsMenu(true);
        MainGameplayUI.Instance.SetTeamActiveState(false);

        // Shows the same gold amount that AdComplete grants.
        TranslationBase.SetTextAlreadyTranslated(TextAdReward, string.Format("+{0}", MainGameplay.Instance.Datas.GetGoldTavern()));



        // Tutorial mode applies only when an adventure is running and its TutorialIndex is 1.
        m_isTutorial = AdventureManager.Instance.CurrentAdventure != null && AdventureManager.Instance.CurrentAdventure.TutorialIndex == 1;

        if (m_isTutorial)
        {
            ButtonAd.gameObject.SetActive(false);

            // Each found case is renamed before the next Find, so the next lookup by the clone
            // name returns a different object; a null entry stays in the list when fewer than
            // three exist. OnClickContinue reactivates them.
            for (int i = 0; i < 3; i++)
            {
                m_tutoFrontline.Add(GameObject.Find("TutoFrontlineCase(Clone)"));

                if (m_tutoFrontline[i] != null)
                {
                    m_tutoFrontline[i].name = "TutoFrontLineCase_" + i;
                    m_tutoFrontline[i].SetActive(false);
                }

            }

            ButtonRest.interactable = false;
            ButtonAd.interactable = false;
            ButtonContinue.interactable = false;

            GraphicsTool.DarkenUI(ButtonAd.gameObject);
            GraphicsTool.DarkenUI(ButtonContinue.gameObject);
            GraphicsTool.DarkenUITextBlack(ButtonRest.gameObject);

            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            m_handTuto.transform.SetParent(ButtonRecruit.transform.parent, false);
            m_handTuto.transform.position = ButtonRecruit.transform.position;
            // Placed at the Recruit button, then shifted by (15, -11) in the parent's local space.
            m_handTuto.transform.localPosition += new Vector3(15.0f, -11.0f, 0.0f);


            TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_TAVERN_1"), GuardExpression.Happy, false);
        }
    }
    public void CheckHealAvailable()
    {
        // Rest is disabled when gold is under the fixed 15 cost, the team has already healed here,
        // or every group is at full life. A NoHeal run always leaves Rest disabled.
        if (MainGameplay.Instance.NoHeal || PlayerGameplay.Instance.Gold < 15 || m_hasHealed || FullHealth())
        {
            ButtonRest.interactable = false;
            GraphicsTool.DarkenUITextBlack(ButtonRest.gameObject);

        }
        else
        {
            ButtonRest.interactable = true;
        }
    }

    /// <summary>
    /// Returns false at the first group not at full life; an empty group list counts as full.
    /// </summary>
    internal bool FullHealth()
    {
        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            if (!playerGroup.IsFullLife)
            {
                return false;
            }
        }

        return true;
    }

    public void OnClickContinue()
    {
        if (m_canvasMessage != null)
        {
            m_canvasMessage.Close();
        }

        // Groups are moved onto the board before the menu state is cleared and before the run and
        // global data are saved.
        SetHeroesInBoard();
        MainGameplayUI.Instance.SetIsMenu(false);
        MainGameplayUI.Instance.SetTeamActiveState(false);

        m_historyManager.SaveRunAndGlobal();

        MainGameplayUI.Instance.ClickNextLocation();

        foreach(GameObject obj in m_tutoFrontline)
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
            
        }

        // Runs last, after the next location has been requested.
        Destroy(gameObject);
    }

    public void OnClickRecruit()
    {
        // m_handTuto is only set in tutorial mode, so this unlocks and lightens Rest, Ad and
        // Continue on the first tutorial Recruit click only.
        if (m_handTuto != null)
        {
            Destroy(m_handTuto);
            TutorialManager.HideTutoMessage();
            ButtonRest.interactable = true;
            ButtonAd.interactable = true;
            ButtonContinue.interactable = true;

            GraphicsTool.LightenUITextBlack(ButtonRest.gameObject);
            GraphicsTool.LightenUI(ButtonAd.gameObject);
            GraphicsTool.LightenUI(ButtonContinue.gameObject);
        }

        TavernContent.SetActive(false);

        // The panel is built once and then only reactivated, so the offers and their prices
        // persist between openings.
        if (m_canvasRecruit == null)
        {
            this.SetupRecruitPanel();
        }
        else
        {
            m_canvasRecruit.SetActive(true);
        }
    }

    public void Update()
    {
        if (m_isTutorial)
        {
            // During the tutorial any screen press dismisses the message, unless TutorialManager
            // is still waiting on it.
            if (InputsManager.Instance.InputScreen0.OnDown && !TutorialManager.IsWaitingMessage())
            {
                TutorialManager.HideTutoMessage();
            }
        }
    }

    public void OnClickAdvert()
    {
        if (UIManager.Instance.IsPlayingAnimation())
        {
            return;
        }

        // Both ad buttons are hidden before the platform message is sent; any exception from the
        // send is caught, leaving them hidden.
        ButtonAd.gameObject.SetActive(false);

        if (m_canvasMessage != null)
        {
            m_canvasMessage.ButtonAd.gameObject.SetActive(false);
        }

        Debug.Log("devlog===CanvasTavern===" + gameObject.name);

        try
        {
            gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "151");
        }
        catch (Exception)
        {
        }
    }

    private void AdFail()
    {
        // Restores both ad buttons so the player can try again.
        ButtonAd.gameObject.SetActive(true);

        if (m_canvasMessage != null)
        {
            m_canvasMessage.ButtonAd.gameObject.SetActive(true);
        }

        MainMenuScene.ShowConfirmationPanel("AD_NOAD", false);
    }

    private void AdComplete()
    {
        PlayerGameplay.Instance.AddGold(MainGameplay.Instance.Datas.GetGoldTavern(), true);
        // A recruit panel built after this hides its own ad button; the gold may now cover the 15
        // needed for Rest.
        m_adWatched = true;
        this.CheckHealAvailable();
    }

    public void OnClickHeal()
    {
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicSleep, false, false, true);
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Item_buy_01");
        Heal(false);
    }

    public void Heal(bool bypassPayment)
    {
        if (!bypassPayment)
        {
            // Matches the 15-gold threshold checked in CheckHealAvailable.
            PlayerGameplay.Instance.RemoveGold(15, true);
        }

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.Heal(40.0f);
        }

        m_hasHealed = true;

        // Disables Rest without darkening it, unlike CheckHealAvailable.
        ButtonRest.interactable = false;
    }

    internal void SetHeroesDisplay()
    {
        // Counts only displayed groups, so slots stay contiguous: groups [A, invocation, B] put A
        // at HeroDisplay0 and B at HeroDisplay1.
        int n = 0;

        foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
        {
            if (group.IsInvocation)
            {
                continue;
            }

            Vector3 pos = MainGameplay.Instance.GetPosition(string.Format("HeroDisplay{0}", n));

            group.transform.position = pos;
            group.Teleport(pos);
            group.UnitDisperse();

            n++;
        }

    }

    internal void SetHeroesInBoard()
    {
        BoardCase wanted;

        foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
        {
            // A free case is requested per group, including invocations, and the move takes no
            // time.
            wanted = MainGameplay.Instance.Board.GetFreeCase();

            group.MoveFly(wanted, 0.0f);
        }
    }

    protected void SetupRecruitPanel()
    {
        GameObject prefab = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasRecruitTavern);
        m_canvasRecruit = prefab;

        m_canvasMessage = prefab.GetComponentInChildren<CanvasMessage>();
        m_canvasMessage.Type = CanvasMessage.MessageType.Buy;
        m_canvasMessage.OnBuy = this.OnBuy;
        m_canvasMessage.OnHide = this.OnRecruitHide;

        m_canvasMessage.TextMessage.text = "Toute l'auberge est au fait de vos exploits.\n De nombreux aventuriers souhaitent rejoindre votre équipe";
        TranslationBase.SetText(m_canvasMessage.TextTitle as TextMeshProUGUI, "TAVERN_NAME");
        m_canvasMessage.Initialize(this);

        if (m_adWatched)
        {
            m_canvasMessage.ButtonAd.gameObject.SetActive(false);
        }

        // Random.Range with ints excludes the upper bound, giving 4 to 6.
        m_count = UnityEngine.Random.Range(4, 7);

        int activesFromGroups = 2;

        List<HeroClass> classes = new List<HeroClass>();
        bool hasFullRandom = false;

        // Keeps classes from the composition still below HeroPerClassMax heroes; a Random entry is
        // only flagged, never offered.
        foreach (HeroClass heroClass in PlayerGameplay.Instance.Composition.Classes)
        {
            if (heroClass == HeroClass.Random)
            {
                hasFullRandom = true;
            }

            if (GameplayTools.GetHeroCount(heroClass) < MainGameplay.Instance.Datas.HeroPerClassMax && heroClass != HeroClass.Random)
            {
                classes.Add(heroClass);
            }
        }

        // With no eligible class the panel stays empty, with no offers.
        if (classes.Count == 0)
        {
            return;
        }

        // Without a Random entry one eligible class is dropped at random: Warrior, Archer and Mage
        // all below the cap leave two offers.
        if (hasFullRandom == false)
        {
            for (int i = 0; i < 3 - activesFromGroups; i++)
            {
                if (classes.Count == 0)
                {
                    continue;
                }

                int select = UnityEngine.Random.Range(0, classes.Count);
                classes.RemoveAt(select);
            }
        }

        List<UnitInfosBuy> targets = new List<UnitInfosBuy>();
        if (m_isTutorial == false)
        {
            foreach (HeroClass heroClass in classes)
            {
                targets.Add(this.AddUnit(heroClass, 1)); 
            }
        }
        else
        {
            // The tutorial offers one archer and keeps the panel open until OnBuyTuto enables the
            // close button.
            m_canvasMessage.ButtonClose.GetComponent<UnityEngine.UI.Button>().interactable = false;

            targets.Add(this.AddUnit(HeroClass.Archer, 1));
        }

        if (m_isTutorial)
        {
            m_canvasMessage.TextAdReward.transform.parent.gameObject.SetActive(false);

            m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
            m_handTuto.transform.SetParent(targets[0].TextCost.transform, false);
            m_handTuto.transform.localPosition = new Vector3(0.0f, -10.0f, 0.0f);
        }

    }

    /// <summary>
    /// In the tutorial the hand moves to Continue and the other buttons are locked and darkened, so
    /// Continue is the only way forward.
    /// </summary>
    protected void OnRecruitHide()
    {
        TavernContent.SetActive(true);
        this.CheckHealAvailable();

        if (m_isTutorial)
        {
            m_handTuto.transform.SetParent(ButtonContinue.transform, false);
            m_handTuto.transform.localPosition = new Vector3(0.0f, -10.0f, 0.0f);

            ButtonRest.interactable = false;
            ButtonAd.interactable = false;
            ButtonRecruit.interactable = false;

            GraphicsTool.DarkenUI(ButtonAd.gameObject);
            GraphicsTool.DarkenUITextBlack(ButtonRecruit.gameObject);
            GraphicsTool.DarkenUITextBlack(ButtonRest.gameObject);
        }
    }

    protected void OnBuy(HeroInformation infos)
    {
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Item_buy_01");
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Inn_Hero_Recruit_apparition_01");

        // Drops the bought offer so GetLowestPrice no longer considers it.
        m_infos.Remove(infos);

        AchievementsManager.Instance.FailAchievement(AchievementType.DontRecruitHero);

        HeroView hero = MainGameplay.Instance.AddHeroTavern(infos);
        // AddHeroTavern may return no hero or one without a destination; then no effect is
        // spawned.
        if (hero != null && hero.Destination != null)
        {
            GameObject fx = Instantiate(this.PrefabFXRecruit);
            fx.transform.position = (Vector3)hero.Destination;
        }

        m_canvasMessage.SetSlotAvailable(infos);

        // The tutorial branch shows guidance instead of a replacement; otherwise the replacement
        // is for the same class, with the bought price as its floor, so it never costs less than
        // the hero just bought.
        if (m_handTuto != null)
        {
            StartCoroutine(this.OnBuyTuto());
        }
        else if (m_count > 0)
        {
            this.AddUnit(infos.ClassType, infos.Cost);
            --m_count;
        }
    }

    IEnumerator OnBuyTuto()
    {
        CanvasTutoMessage tutoMessage = TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_TAVERN_2"), GuardExpression.Pointing, true);
        GameObject highlight = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.HighlightMedium);
        HeroGroupView archerGroup = MainGameplay.Instance.PlayerGroups.Find(g => g.ClassType == HeroClass.Archer);
        highlight.transform.SetParent(tutoMessage.transform, false);
        // Centers the highlight on the archer group's screen position; as first sibling it draws
        // behind the message's other children.
        highlight.transform.position = Camera.main.WorldToScreenPoint(archerGroup.GetCenter());
        highlight.transform.SetAsFirstSibling();
        yield return TutorialManager.WaitEndOfMessage();

        // Runs only after the message ends, then points a new hand at the close button.
        m_canvasMessage.ButtonClose.GetComponent<UnityEngine.UI.Button>().interactable = true;

        m_handTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
        m_handTuto.transform.SetParent(m_canvasMessage.ButtonClose.transform, false);
        m_handTuto.transform.localPosition = new Vector3(0.0f, -10.0f, 0.0f);
    }

    private int GetLowestPrice()
    {
        // Returns int.MaxValue when no offer is listed.
        int price = int.MaxValue;

        foreach (HeroInformation heroInformation in m_infos)
        {
            if (heroInformation.Cost < price)
            {
                price = heroInformation.Cost;
            }
        }

        return price;
    }

    protected UnitInfosBuy AddUnit(HeroClass heroClass, int minimumPrice = 1)
    {
        HeroInformation newHero = HeroCreator.Instance.CreateUnit(heroClass);
        // Base price comes from the size of the created hero's class group: 0 to 6 units map to
        // PriceHero1 to PriceHero7, and larger groups keep the cost set by CreateUnit.
        HeroGroupView group = MainGameplay.Instance.GetGroup(newHero.ClassType);
        int count = 0;

        if (group != null)
        {
            count = group.UnitsCount;
        }

        if (count == 0)
        {
            newHero.Cost = MainGameplay.Instance.Datas.PriceHero1;
        }
        else if (count == 1)
        {
            newHero.Cost = MainGameplay.Instance.Datas.PriceHero2;
        }
        else if (count == 2)
        {
            newHero.Cost = MainGameplay.Instance.Datas.PriceHero3;
        }
        else if (count == 3)
        {
            newHero.Cost = MainGameplay.Instance.Datas.PriceHero4;
        }
        else if (count == 4)
        {
            newHero.Cost = MainGameplay.Instance.Datas.PriceHero5;
        }
        else if (count == 5)
        {
            newHero.Cost = MainGameplay.Instance.Datas.PriceHero6;
        }
        else if (count == 6)
        {
            newHero.Cost = MainGameplay.Instance.Datas.PriceHero7;
        }

        // With ChanceHigherPrice percent probability, the price is multiplied by a factor from 1.4
        // to 2.1, truncated.
        if (UnityEngine.Random.Range(0, 100) < MainGameplay.Instance.Datas.ChanceHigherPrice)
        {
            newHero.Cost = (int)(newHero.Cost * UnityEngine.Random.Range(1.4f, 2.1f));
        }

        // Int Random.Range excludes the maximum, so the shift runs from -V up to V-1.
        newHero.Cost += UnityEngine.Random.Range(-MainGameplay.Instance.Datas.PriceRandomVariation, MainGameplay.Instance.Datas.PriceRandomVariation);

        newHero.Cost = (int)(newHero.Cost * HeroInformations.Instance.Heroes[heroClass].CostModifier);

        // Percent discount with integer division: cost 23 and SalesValue 10 give 230 / 100 = 2
        // off, so 21; the tutorial then halves it to 10, and the floor is checked last.
        newHero.Cost -= (int)(newHero.Cost * MainGameplay.Instance.SalesValue) / 100;

        if (m_isTutorial)
        {
            newHero.Cost /= 2;
        }

        if (newHero.Cost < minimumPrice)
        {
            newHero.Cost = minimumPrice;
        }

        m_infos.Add(newHero);

        UnitInfosBuy unitBuy = m_canvasMessage.AddUnit(newHero);

        m_count--;

        return unitBuy;
    }

    public void ShakeGold()
    {
        if (m_isShaking)
        {
            return;
        }

        m_isShaking = true;

        StartCoroutine(BaseGameEvent.TextErrorAnim(MainGameplayUI.Instance.TextGold, 2.0f, MainGameplayUI.Instance.TextGold.color));

        // Invoke finds ResetShakeGold by name, so renaming that method stops the flag from
        // resetting.
        Invoke("ResetShakeGold", 0.5f);
    }

    protected void ResetShakeGold()
    {
        m_isShaking = false;
    }
}
