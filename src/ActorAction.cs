/*
 * Holds the runtime side of actor actions, which is a timer paired with a definition of name,
 * duration and follow-up action. It also holds the serializable authored side: animation, weight,
 * duration and sounds tied to frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActorAction  {
    public float CurentTimer;
    public ActorActionDefinition Definition;
}

[Serializable]
public class ActorActionDefinition { 
    public string Name;
    public float Duration;
    public string NextAction;

    public int ScriptId = -1;
    public bool CanMove = true;
}

[Serializable]
public class ActorActionView {
    public string Name;
    public ActionWeight Weight;
    public SpriteAnimationView Animation;
    public float Duration;
    public string NextAction;

    public List<ActorSoundEvent> Sounds;

}

[Serializable]
public class ActorSoundEvent {
    public int Frame;
    [FMODUnity.EventRef]
    public string Sound;
}
