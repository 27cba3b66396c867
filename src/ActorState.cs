/*
 * Defines a logical state as a name with a list-position ID, plus the authored state animation and
 * its frame rate.
 */
using System;
using UnityEngine;

public class ActorState {
    public string Name;
    public int ID;
}

[Serializable]
public class ActorStateView {
    public string Name;
    public SpriteAnimationView Animation;
    public float AnimationSpeed = 20f;
}
