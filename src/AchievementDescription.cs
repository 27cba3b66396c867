/*
 * Serializable pair of an achievement type and its display text.
 */
using System;

[Serializable]
public class AchievementDescription
{
	public AchievementType AchievementType;

	public string Text;
}
