/// <summary>
/// Enemy id. The numbers are data: saves and map nodes store them as ints, the enemy data asset
/// names carry them, and the "ENEMY_{n}" translation keys are built from them. None is the
/// default, meaning no enemy.
/// </summary>
public enum EnemyType
{
	None,
	Boss_Wijayaba_BOSS,
	BossToad,
	BossSnowQueen,
	BossWorm,
	BossCemetery,
	BossDragon,
	Gobelin,
	TargetTuto
}
