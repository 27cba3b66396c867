/*
 * Serializable design data for one capacity; the {0} placeholder in Description is filled with
 * Value.
 */
using System;
using UnityEngine;

[Serializable]
public class CapacityDescription
{
	public int CapacityIndex;

	public HeroClass ClassType;

	public Sprite Sprite;

	public string Description;

	public string Title;

	public float Value;
}
