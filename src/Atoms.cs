/// <summary>
/// Sound event paths, played through SoundsManager.PlaySound.
/// </summary>
public static class Atoms
{
	/// <summary>
	/// A siege goblin firing a bomb: the sibling lava siege goblin's throw event.
	/// </summary>
	public const string SFX_BOMB_FIRE = "event:/SFX/Enemy/lavaSiegeGobelin/SFX_LavaSiegeGobelin_attack_throw_01";
}
