/// <summary>
/// The hero an event is about: none, one already in the party, or a new one it may recruit.
/// </summary>
public enum GameEventSpecialItem
{
	None,
	ExistingHero,
	NewHero
}
