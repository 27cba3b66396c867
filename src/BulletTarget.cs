/*
 * Homing bullet that steers toward Target each frame, damages it on arrival and spawns an impact
 * with a hit sound; it vanishes if the target is gone.
 */
using System;
using FMODUnity;
using UnityEngine;

public class BulletTarget : BulletBase
{
	public GameObject ImpactPrefab;

    [EventRef]
    public string SoundHit;
    [HideInInspector]
	public Vector3 Offset;

	public float Speed = 3f;

	// Update is called once per frame
	void Update ()
	{
		if (Target == null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Vector3 direction = Target.transform.position - base.transform.position;
		float magnitude = direction.magnitude;
		direction.Normalize();
		// Subtracting pi/2 turns the angle so that a sprite drawn pointing up faces the target;
		// 57.29578 converts radians to degrees.
		float angleRadians = Mathf.Atan2(direction.y, direction.x) - 1.57079637f;
		base.transform.localRotation = Quaternion.Euler(0f, 0f, angleRadians * 57.29578f);
		float num = Speed * Time.deltaTime;
		// Hits when this frame's step would reach or pass the target, or when the target is
		// already below the bullet.
		if (num >= magnitude || Target.transform.position.y < base.transform.position.y)
		{
			HeroView heroView = Target as HeroView;
			// A hero whose group can avoid attacks takes no damage, but the sound and impact still
			// play.
			if (heroView == null || !heroView.GetGroup().CanAvoidAttack)
			{
				Target.DoDamage(Damage, HitType.FightNormal);
			}
            SoundsManager.PlaySound(SoundHit);
			UnityEngine.Object.Instantiate(ImpactPrefab, base.transform.position + BulletBase.OffsetHitEnemy(), Quaternion.identity);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			base.transform.position += direction * num;
		}
	}
}
