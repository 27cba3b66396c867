/// <summary>
/// Illustration of an event box, looked up in GameplayDatas' event sprites.
/// </summary>
public enum GameEventIcon
{
	HolySword,
	Sanctuary
}
