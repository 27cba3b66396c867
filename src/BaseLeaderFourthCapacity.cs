/// <summary>
/// Adds nothing to BaseLeaderCapacity; it only passes the given type through.
/// </summary>
internal class BaseLeaderFourthCapacity : BaseLeaderCapacity
{
	public BaseLeaderFourthCapacity(CapacityType type) : base(type)
	{
	}
}
