using UnityEngine;

/// <summary>
/// A poison bomb that enemies throw at a case (BoardCase) and set off on landing, without it ever
/// standing on the case. Spawn throws it by itself.
/// </summary>
public class MoveableBombPoison : MoveableBomb
{
	/// <summary>
	/// Seconds a bomb thrown by Spawn takes to land; throwers wait as long between two bombs.
	/// </summary>
	public const float OFFSET_TIME = 0.3f;

	/// <summary>
	/// The case the bomb falls on.
	/// </summary>
	[HideInInspector]
	public BoardCase BoardCase;

	public void Explode()
	{
		Explode(BoardCase);
	}

	/// <summary>
	/// Throws the bomb from one world point to another in OFFSET_TIME seconds; it explodes on
	/// BoardCase as it lands.
	/// </summary>
	public void Spawn(Vector3 from, Vector3 to)
	{
		transform.position = from;
		LeanTween.move(gameObject, to, OFFSET_TIME).setOnComplete(Explode);
	}
}
