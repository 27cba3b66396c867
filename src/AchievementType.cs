/// <summary>
/// The goal of an adventure achievement or daily challenge; AchievementInstance pairs it with a
/// value to reach or stay under.
/// </summary>
public enum AchievementType
{
	NeverBeEatenWorm,
	QueenChangeColor,
	BeatBossTimer,
	BeatAdventureTimer,
	DontBeHitXTimes,
	DontBeHitXTimesBoss,
	LoseLessThanXHeroRun,
	EndAdventure,
	DontBeHit,
	DontLoseUnit,
	DontBuyItem,
	DontRecruitHero,
	FinishWithoutSpell,
	GoldOnEnd,
	GoldGain,
	GoldGainSeveralRun,
	DamageTakenRun,
	MoreThanXHeroInGroup,
	MoreThanXHeroTotal,
	KillBossXTimesSeveralRun,
	ToadEatXBomb,
	LaunchXFireBall,
	HealXHealth,
	HealXHealthSeveralRun,
	DoXHardFight,
	DoXHardFightSeveralRun,
	LaunchXSpell,
	FinishWithXLeader
}
