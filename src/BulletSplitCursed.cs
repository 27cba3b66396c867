/*
 * Falling fireball that either damages the first occupied board case it reaches or, when it passes
 * an empty case with a hero within two columns on that row, splits into two sideways bullets. Each
 * frame it moves down, looks up the nearest case and picks one of those outcomes. Either outcome
 * ends it through DestroyFireBall, and Start also destroys it after LifeTime.
 */
using UnityEngine;

public class BulletSplitCursed : BulletBase, IPooledObject
{
	private BoardCase m_currentCase;

	public float Speed = 3f;

	public float LifeTime = 3f;

	/// <summary>
	/// Compared against the squared distance, so 0.02 triggers the split within about 0.14 units.
	/// </summary>
	public float ExplosionDistanceY = 0.02f;

	public float SplitSpeed;

	public int SplitDamage;


	// Use this for initialization
	void Start ()
	{
		UnityEngine.Object.Destroy(base.gameObject, LifeTime);
	}
	
	// Update is called once per frame
	void Update ()
	{
		float num = Speed * Time.deltaTime;
		base.transform.position += Vector3.down * num;
		BoardCase nearestCase = MainGameplay.Instance.Board.GetNearestCase(base.transform.position);
		if (nearestCase != null)
		{
			if (nearestCase.CurrentGroup != null)
			{
				// The fireball is consumed on an occupied case even if CanDamage refuses the hit.
				if (nearestCase.CanDamage(Damage))
				{
					nearestCase.DoDamage(Damage);
				}
				DestroyFireBall();
			}
			else if ((nearestCase.transform.position - base.transform.position).sqrMagnitude <= ExplosionDistanceY && this.HeroOnSides(nearestCase))
			{
                SoundsManager.PlaySound("event:/SFX/Enemy/cerberus/SFX_Cerberus_attack_fireball_bounce_01");
                // i = 0 spawns the left-moving half and i = 1 the right-moving one, each 0.055
                // units off centre.
                for (int i = 0; i < 2; i++)
					{
						Bullet bullet = ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, ResourcesFight.BulletCerberusSmall);
						Vector3 offset = Vector3.zero;
						if (i == 0)
						{
							offset = new Vector3(-0.055f, 0f, 0f);
							bullet.Direction = new Vector2(-1f, 0f);
							bullet.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
						}
						else if (i == 1)
						{
							offset = new Vector3(0.055f, 0f, 0f);
							bullet.Direction = new Vector2(1f, 0f);
							bullet.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
						}
						bullet.transform.position = transform.position + offset;
						bullet.Speed = SplitSpeed;
						bullet.Damage = SplitDamage;
					}
					DestroyFireBall();
				}
			}
	}

	private bool HeroOnSides(BoardCase boardCase)
	{
		// Scans X-2 to X+2, which is five cases including the case itself; off-board cases come
		// back null and are skipped.
		for (int i = -2; i < 3; i++)
		{
			BoardCase caseAt = MainGameplay.Instance.Board.GetCaseAt(i + boardCase.X, boardCase.Y);
			if (caseAt != null && caseAt.CurrentGroup != null)
			{
				return true;
			}
		}
		return false;
	}
	public void DestroyFireBall(){
		Destroy (gameObject);
		// Destroy takes effect at the end of the frame, so the position read below is still valid.
		GameObject impact = ResourcesManager.Instance.Instantiate (ResourcesCollection.Fight, ResourcesFight.ExplosionBullet);
		impact.transform.position = transform.position;
	}
	public void ResetPooledObject()
	{
		Debug.LogError("TODO RESET on " + base.name);
	}
}
