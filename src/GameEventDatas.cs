/*
 * Asset listing event descriptions. GetEvent returns the first whose ID matches, or logs an error
 * and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[CreateAssetMenu]
public class GameEventDatas : ScriptableObject
{
    public List<SimpleGameEventInformation> GameEvent;

    public SimpleGameEventInformation GetEvent(int index)
    {
        foreach (var e in GameEvent)
        {
            if (e.ID == index)
                return e;
        }
        Debug.LogError("can't find event with index" + index);
        return null;
    }
}
