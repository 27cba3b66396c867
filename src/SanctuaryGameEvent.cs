/*
 * Runs a sanctuary visit. A three-choice event offering one relic is built in code, shown on the
 * sanctuary canvas and waited on, and then the chosen consequences are applied through a
 * SimpleGameEventInformation with ID -1. DisplayMessage must run first, because it creates
 * m_gameEvent, which Start uses to apply consequences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class SanctuaryGameEvent : BaseGameEvent
{
    /// <summary>
    /// Holds the relic and event information that ApplyConsequence uses; set by DisplayMessage.
    /// </summary>
    private Assets.Scripts.GameEvent.SimpleGameEvent m_gameEvent;

    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.Sanctuary;
        }
    }
    
    /// <summary>
    /// Shows the relic offer, applies the chosen choice's consequences in order, then offers the
    /// next location.
    /// </summary>
    public override IEnumerator Start(GameHistoryManager manager)
    {
        CanvasEvent canvasEvent = DisplayMessage("EVENT_SPECIAL_SANCTUARY_DESC");

        // Polls once per frame until the canvas leaves its Waiting state, after which Choice holds
        // the picked option.
        while (canvasEvent.State == CanvasEvent.MessageState.Waiting)
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (SimpleQuestConsequence consequence in canvasEvent.Choice.Consequences)
        {
            // Each consequence finishes before the next starts, so AddRelic runs before the curse
            // or the gold cost.
            yield return m_gameEvent.ApplyConsequence(consequence, manager);
        }

        manager.ShowNextLocation();
    }

    private CanvasEvent DisplayMessage(string message)
    {

        SimpleGameEventInformation information = new SimpleGameEventInformation();
        information.Choices = new List<SimpleQuestChoice>();


        information.ID = -1;
        information.Text = message;
        information.EventIcon = GameEventIcon.Sanctuary;

        // The relic is drawn from the run's ItemsPowerPool and handed both to m_gameEvent and to
        // the canvas, so the item shown is the one granted.
        HeroItem relic = ItemsManager.Instance.GetRelic(MainGameplay.Instance.GameHistory.ItemsPowerPool);
        m_gameEvent = new Assets.Scripts.GameEvent.SimpleGameEvent(-1);
        m_gameEvent.SetItem(relic);
        m_gameEvent.InitializeInformation(information);

        //01
        SimpleQuestChoice choice0 = new SimpleQuestChoice();
        choice0.Text = TranslationBase.Instance.GetTranslationFor("EVENT_SPECIAL_SANCTUARY_STEAL");

        information.Choices.Add(choice0);

        choice0.Consequences = new List<SimpleQuestConsequence>();
        
        SimpleQuestConsequence consequence0 = new SimpleQuestConsequence();
        consequence0.ConsequenceType = GameEventConsequenceType.AddRelic;
        choice0.Consequences.Add(consequence0);
        
        SimpleQuestConsequence consequence1 = new SimpleQuestConsequence(); 
        consequence1.ConsequenceType = GameEventConsequenceType.BigMalediction;
        choice0.Consequences.Add(consequence1);

        //02
        SimpleQuestChoice choice1 = new SimpleQuestChoice();
        choice1.Text = TranslationBase.Instance.GetTranslationFor("EVENT_SPECIAL_SANCTUARY_BUY");

        information.Choices.Add(choice1);

        choice1.Consequences = new List<SimpleQuestConsequence>();
        
        SimpleQuestConsequence consequence2 = new SimpleQuestConsequence();
        consequence2.ConsequenceType = GameEventConsequenceType.AddRelic;
        choice1.Consequences.Add(consequence2);

        SimpleQuestConsequence consequence3 = new SimpleQuestConsequence();
        consequence3.ConsequenceType = GameEventConsequenceType.RemoveGold;
        consequence3.ConsequenceAmount = 60;
        choice1.Consequences.Add(consequence3);

        //03
        SimpleQuestChoice choice2 = new SimpleQuestChoice();
        // Leaving applies only Continue and reuses the translation key of another event's choice.
        choice2.Text = TranslationBase.Instance.GetTranslationFor("EVENT_0_CHOICE_2");

        SimpleQuestConsequence consequence4 = new SimpleQuestConsequence();
        consequence4.ConsequenceType = GameEventConsequenceType.Continue;

        choice2.Consequences = new List<SimpleQuestConsequence>();
        choice2.Consequences.Add(consequence4);

        information.Choices.Add(choice2);


        // The sanctuary canvas prefab is expected to hold a CanvasEvent in its children.
        GameObject eventCanvasObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasSanctuary);
        
        CanvasEvent canvasEvent = eventCanvasObject.GetComponentInChildren<CanvasEvent>();

        canvasEvent.Initialize(information, m_gameEvent);
        canvasEvent.InitializeItem(relic);

        return canvasEvent;
    }
}
