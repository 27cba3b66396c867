/// <summary>
/// Sound event paths, played through SoundsManager.PlaySound. Each points at an event the game
/// already plays for the same kind of action.
/// </summary>
public static class SFX
{
	public const string F_Enemy_Boss_Toad_W_LaunchBomb = "event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_whirlingThrow_01";

	public const string F_Enemy_Boss_Toad_W_LaunchOther = "event:/SFX/Enemy/bossToad/SFX_BossToad_attack_02_01";
}
