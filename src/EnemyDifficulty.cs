/// <summary>
/// Difficulty badge of an enemy on its life bar; None shows no badge.
/// </summary>
public enum EnemyDifficulty
{
	None,
	Noob,
	Hard,
	VeryHard
}
