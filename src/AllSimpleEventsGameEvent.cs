/*
 * Plays every entry of MainGameplay's GameEvent list in turn through one shared SimpleGameEvent,
 * after opening a debug canvas bound to the same list. That canvas calls OnValueChange to set the
 * index, and because the index advances before each yield, a pick made while an entry plays
 * decides which entry comes next.
 */
using System;
using System.Collections;
using Assets.Scripts.GameEvent;
using UnityEngine;

class AllSimpleEventsGameEvent : BaseGameEvent
{
    public override EventTypeIcon Icon => EventTypeIcon.Event;

    int m_localEventID;

    public override IEnumerator Start(GameHistoryManager manager)
    {
        DebugEventCanvas debugEventCanvas =
            UnityEngine.Object.Instantiate(
                Resources.Load<DebugEventCanvas>("Debug/DebugDropEvent"));

        debugEventCanvas.Initialise(MainGameplay.Instance.EventDatas.GameEvent, OnValueChange);

        var gameEvent = new SimpleGameEvent(-1);

        while (m_localEventID < MainGameplay.Instance.EventDatas.GameEvent.Count)
        {
            SimpleGameEventInformation eventInformation = MainGameplay.Instance.EventDatas.GameEvent[m_localEventID];
            m_localEventID++;

            yield return gameEvent.DebugTradStart(eventInformation);
        }
    }

    public void OnValueChange(int id)
    {
        m_localEventID = id;
    }
}
