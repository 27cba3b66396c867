/*
 * Serializable data for one actor state: its animation and its playback speed, which defaults to
 * 20, plus an ID hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ActorStateViewLite
{
	public string Name;
	public SpriteAnimationView Animation;
	[HideInInspector]
	public int ID;
	public float AnimationSpeed = 20f;
}
