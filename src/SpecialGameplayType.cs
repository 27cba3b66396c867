/// <summary>
/// Board set-up of a fight, applied by BaseAI.InitializeScene. The numbers in a name are board
/// case or inter-case indexes (Bush0_3_6 puts bushes on cases 0, 3 and 6). None, the default of the
/// enemy data, sets nothing up.
/// </summary>
public enum SpecialGameplayType
{
	None,
	Barrier_Random,
	Barrier_10_5_6,
	Barrier_10_8_1,
	Barrier_5_3_1,
	BombeableDoor,
	ButtonsDoor,
	Bush0_3_6,
	Bush1_7,
	Bush3_5,
	Bush4,
	Bush4_3,
	Bush5,
	Bush5_0_6,
	Bush_3,
	ExclusiveEnvironment
}
