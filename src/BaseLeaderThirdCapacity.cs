/// <summary>
/// Adds nothing to BaseLeaderCapacity; it only passes the given type through.
/// </summary>
internal class BaseLeaderThirdCapacity : BaseLeaderCapacity
{
	public BaseLeaderThirdCapacity(CapacityType type) : base(type)
	{
	}
}
