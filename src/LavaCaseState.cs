/// <summary>
/// State of a lava-world case (LavaCaseEffect). Rock is the inert ground of a board not yet in a
/// fight; Normal is intact ground; Fractured ground gives way into Lava under the next group that
/// steps on it; Lava burns the group standing in it.
/// </summary>
public enum LavaCaseState
{
	Fractured,
	Normal,
	Rock,
	Lava
}
