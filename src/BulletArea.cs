/*
 * Flies toward Destination and, on arrival, plays its end animation and damages every player unit
 * within 0.2 units of that point.
 */
using UnityEngine;

public class BulletArea : BulletBase
{
	public float Speed = 10f;

	public SpriteAnimation AliveAnim;
	public SpriteAnimation AnimOnEnd;

    [HideInInspector]
	public Vector3 Destination;
    [HideInInspector]
    public bool ForceDamage;

	void Update()
	{
		Vector3 dir = Destination - transform.position;
		float dist = dir.magnitude;
		dir.Normalize();
		float delta = Speed * Time.deltaTime;
		// The position snaps to Destination once this frame's step reaches or passes the remaining
		// distance.
		if (delta >= dist)
		{
			if (AnimOnEnd != null)
			{
				AnimOnEnd.IsPlaying = true; 
                AliveAnim.IsPlaying = false;
			}
			else
			{
				GetComponent<SpriteAnimation>().IsPlaying = true;
			}

			// Disabling the component stops Update, so arrival and damage happen only once.
			enabled = false;
			transform.position = Destination;
			var players = MainGameplay.Instance.PlayerUnits;
			foreach (var player in players)
			{
				dir = Destination - player.transform.position;
				float dist2 = dir.sqrMagnitude;
				// Squared distances are compared against 0.04; a unit 0.15 away gives 0.0225, so
				// it is hit.
				if (dist2 < 0.2f * 0.2f)
				{
					if (ForceDamage)
					{
						player.ForceDamage(Damage, HitType.Event);
					}
					else
					{
						player.Hit(Damage, HitType.FightNormal, true);
					}
				}
			}
		}
		else
		{
			transform.position += dir * delta;
		}
	}
}
