/// <summary>
/// An obstacle (a bush, an ice block) that groups cannot step onto. Enemy attacks that clear the
/// board leave it standing.
/// </summary>
public class BlockableBoardItem : BaseBoardItem
{
	public override bool BlockCase
	{
		get
		{
			return true;
		}
	}
}
