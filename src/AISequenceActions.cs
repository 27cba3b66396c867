/*
 * Holds a weighted group of AI actions that can be switched off, tagged with a sequence type
 * naming a random phase or a start slot.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AISequenceActions
{
    public enum AISequenceType
    {
        RandomPhase1,
        RandomPhase2,
        RandomPhase1_2,
        Start1,
        Start2
    }

    public float Weight = 1f;

    public bool CanUse = true;

    public AISequenceActions.AISequenceType SequenceType;

    public List<AISequenceAction> List = new List<AISequenceAction>();
}
