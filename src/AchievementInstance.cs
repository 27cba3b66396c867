/*
 * Serializable achievement goal with a type, target value, hero class and reward.
 */
using System;

[Serializable]
public class AchievementInstance
{
	public AchievementType Type;

	public int Value;

	public HeroClass Class;

	public int Reward;

	/// <summary>
	/// True only for DontBeHitXTimes, DontBeHitXTimesBoss, LoseLessThanXHeroRun, QueenChangeColor,
	/// BeatBossTimer and BeatAdventureTimer; every other type falls to the default branch and
	/// returns false.
	/// </summary>
	public bool LessThanValue
	{
		get
		{
			AchievementType type = this.Type;
			switch (type)
			{
			default:
				if (type != AchievementType.QueenChangeColor && type != AchievementType.BeatBossTimer && type != AchievementType.BeatAdventureTimer)
				{
					return false;
				}
				break;
			case AchievementType.DontBeHitXTimes:
			case AchievementType.DontBeHitXTimesBoss:
			case AchievementType.LoseLessThanXHeroRun:
				break;
			}
			return true;
		}
	}
}
