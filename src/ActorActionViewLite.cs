/*
 * Serializable data for one actor action: its animation, sound, playback speed, the name of the
 * action that follows, and a runtime timer hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ActorActionViewLite
{
	public string Name;
	public SpriteAnimationView Animation;
	public string Sound;
	public float AnimationSpeed;
	public string NextAction;
	
	[HideInInspector]
	public float CurrentTimer = 0;
}
