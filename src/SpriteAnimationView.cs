/*
 * A serializable sprite list, indexed by frame number during ActorViewUI playback.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpriteAnimationView {
    public List<Sprite> Sprites;
}
