/// <summary>
/// Adds nothing to BaseLeaderCapacity; it only passes the given type through.
/// </summary>
internal class BaseLeaderSecondCapacity : BaseLeaderCapacity
{
	public BaseLeaderSecondCapacity(CapacityType type) : base(type)
	{
	}
}
