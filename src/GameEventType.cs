/// <summary>
/// Special event kinds. An event's SpecialEvent picks the class that plays it (None for a plain
/// SimpleGameEvent). The numbers are data: the world definitions give them as event types and the
/// map stores them as the first parameter of an event node, where 24 marks an authored event whose
/// ID follows.
/// </summary>
public enum GameEventType
{
	None,
	DontKillMonster,
	BombRain,
	EasyBombRain,
	PuzzleSliding,
	CoinRain,
	TwoFightInARow,
	SimpleEvent = 24
}
