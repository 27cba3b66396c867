/// <summary>
/// Each frame, moves the effect to the center of the group that Apply stored.
/// </summary>
public class BuffFollowEffect : GroupEffect
{
	void Update()
	{
		transform.position = m_group.GetCenter();
	}
}
