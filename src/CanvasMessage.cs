/*
 * Runs the tavern message window, which can show a confirmation, a hero purchase or a list choice,
 * along with an advert for bonus gold. Slots hold hero purchase entries: AddUnit takes the first
 * free slot and SetSlotAvailable frees it again. State starts as Waiting and records how the
 * window ended; Close and Hide set Closed only while it is still Waiting. Initialize must run
 * before AddUnit or the advert, since both use the stored CanvasTavern.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasMessage : MonoBehaviour
{
    public enum MessageState
    {
        Waiting,
        Yes,
        No,
        Closed
    }

    public enum MessageType
    {
        YesNo,
        Buy,
        YesNoList,
        ChooseInList,
        OK,
        OKList
    }
    public ScrollRect ScrollRect;
    public GameObject ContentParent;
    public GameObject ContentListParent;
    public GameObject PrefabBuyHero;
    public GameObject PrefabClass;
    public GameObject ButtonClose;
    public GameObject ButtonNo;
    public GameObject ButtonYes;
    public GameObject ButtonOK;
    public Button ButtonAd;
    public Action<HeroInformation> OnBuy;
    public Action OnHide;
    public TMP_Text TextTitle;
    public TMP_Text TextMessage;
    public TMP_Text TextYes;
    public TMP_Text TextAdReward;
    public Image BackgroundScroll;
    public GameObject ScrollParent;
    public Action OnYes;
    public Action OnNo;
    public Transform ScrollYesNoPosition;
    
    private CanvasTavern m_canvasTavern;
    /// <summary>
    /// Holds one entry position, the hero shown there, and whether the position is free.
    /// </summary>
    [Serializable]
    public class SlotAvailability
    {
        public GameObject Slot;
        [HideInInspector]
        public HeroInformation Info;
        public bool Available;
    }
    public List<SlotAvailability> Slots;
    public MessageState State;
    public MessageType Type;
    private List<UnitInfosBuy> m_units = new List<UnitInfosBuy>();

    public void Initialize(CanvasTavern canvasTavern)
    {
        // Every slot is marked free again, but any entries already created under the slots are not
        // removed here.
        foreach(var slot in Slots)
        {
            slot.Available = true;
        }
        m_canvasTavern = canvasTavern;
        TranslationBase.SetText(TextTitle as TMPro.TextMeshProUGUI, "TAVERN_NAME");
        TranslationBase.SetText(TextYes as TMPro.TextMeshProUGUI, "RETURN");
        TranslationBase.SetTextAlreadyTranslated(TextAdReward as TMPro.TextMeshProUGUI, string.Format("+{0}", MainGameplay.Instance.Datas.GetGoldTavern()));
    }
    /// <summary>
    /// Places a purchase entry in the first free slot and records the hero against it. Entries are
    /// shown in a non-buy mode unless Type is Buy. GetAvailableSlot returns null when every slot is
    /// taken.
    /// </summary>
    public UnitInfosBuy AddUnit(HeroInformation infos)
    {
        CanvasMessage.SlotAvailability info = GetAvailableSlot();
        var unitObj = Instantiate(PrefabBuyHero, info.Slot.transform);
        UnitInfosBuy unitInfosBuy = unitObj.GetComponent<UnitInfosBuy>();
        unitInfosBuy.Initialize(infos, Type != MessageType.Buy);
        unitInfosBuy.OnBuy = OnBuy;
        unitInfosBuy.SetCanvasTavern(m_canvasTavern);
        m_units.Add(unitInfosBuy);

        info.Available = false;
        info.Info = infos;

        return unitInfosBuy;
    }

    /// <summary>
    /// Frees every slot that holds this hero, comparing with ==.
    /// </summary>
    public void SetSlotAvailable(HeroInformation infos)
    {
        foreach(var slot in Slots)
        {
            if(slot.Info == infos)
            {
                slot.Available = true;
                slot.Info = null;
            }
        }
    }

    /// <summary>
    /// Only the first entry for the hero has its cost updated.
    /// </summary>
    public void UpdateUnit(HeroInformation infos)
    {
        foreach(UnitInfosBuy unitInfo in m_units)
        {
            if(infos == unitInfo.Infos)
            {
                unitInfo.UpdateCost(infos);
                break;
            }
        }
    }

    public void SetChooseInList()
    {
        Type = MessageType.ChooseInList;
        ScrollParent.SetActive(true);
        BackgroundScroll.gameObject.SetActive(true);
        // Points the scroll view at the list content, so scrolling moves the list instead of the
        // usual content.
        ScrollRect.content = ContentListParent.GetComponent<RectTransform>();
        ContentParent.SetActive(false);
        ContentListParent.SetActive(true);
    }

    public void Close()
    {
        // Keeps a Yes or No answer that was already recorded, and marks only an unanswered window
        // as Closed.
        if (State == MessageState.Waiting) State = MessageState.Closed;
        Destroy(gameObject.transform.parent.gameObject);
    }

    public void Hide()
    {
        // Ignored while a UI animation is playing. Unlike Close, this deactivates the parent
        // rather than destroying it, so the window can be shown again.
        if(UIManager.Instance.IsPlayingAnimation()) return;
        if (State == MessageState.Waiting) State = MessageState.Closed;
        if (OnHide != null) OnHide();
        gameObject.transform.parent.gameObject.SetActive(false);
    }

    public void ClickYes()
    {
        // The callback runs before State is set, so inside OnYes the state still reads as its
        // earlier value.
        if (OnYes != null)
            OnYes();
        State = MessageState.Yes;
        Debug.Log("click yes ");
        Destroy(gameObject.transform.parent.gameObject);
    }

    public void ClickNo()
    {
        if (OnNo != null)
            OnNo();
        State = MessageState.No;
        Debug.Log("click no ");
        Destroy(gameObject.transform.parent.gameObject);
    }

    public CanvasMessage.SlotAvailability GetAvailableSlot()
    {
        foreach(var slot in Slots)
        {
            if (!slot.Available)
                continue;
            return slot;
        }
        return null;
    }

    public void OnClickAdvert()
    {
        if(UIManager.Instance.IsPlayingAnimation()) return;
        // Both advert buttons, this one and the tavern's, are hidden while the video runs. AdFail
        // shows both again.
        ButtonAd.gameObject.SetActive(false);
        m_canvasTavern.ButtonAd.gameObject.SetActive(false);
        AdManager.Instance.ShowRewardedVideo(AdComplete, AdFail, "AdTavern");
    }

    private void AdFail()
    {
        ButtonAd.gameObject.SetActive(true);
        m_canvasTavern.ButtonAd.gameObject.SetActive(true);
        MainMenuScene.ShowConfirmationPanel("AD_NOAD", false);
    }
    /// <summary>
    /// Grants the same tavern gold amount that Initialize shows in TextAdReward.
    /// </summary>
    private void AdComplete()
    {
        PlayerGameplay.Instance.AddGold(MainGameplay.Instance.Datas.GetGoldTavern(),true);
    }
}
