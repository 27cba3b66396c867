/// <summary>
/// Adds nothing to BaseLeaderCapacity; it only passes the given type through.
/// </summary>
internal class BaseLeaderFirstCapacity : BaseLeaderCapacity
{
	public BaseLeaderFirstCapacity(CapacityType type) : base(type)
	{
	}
}
