using UnityEngine;

/// <summary>
/// Flies in Direction and hurts the first group whose case it reaches. Crossing the centre of an
/// empty case, it splits into SplitCount bullets made from BulletResource, fanned out across the
/// half-turn ahead of it; those do not split again.
/// </summary>
public class BulletSplit : BulletBase
{
	public float Speed = 3f;
	public float LifeTime = 3f;

	/// <summary>
	/// Squared distance to a case centre at which the bullet splits.
	/// </summary>
	public float SplitDistance = 0.02f;

	[HideInInspector]
	public Vector3 Direction;

	[HideInInspector]
	public int SplitCount;

	[HideInInspector]
	public ResourcesFight BulletResource;

	private void Start()
	{
		Destroy(gameObject, LifeTime);
	}

	private void Update()
	{
		transform.position += Direction * (Speed * Time.deltaTime);

		BoardCase boardCase = MainGameplay.Instance.Board.GetNearestCase(transform.position);
		if (boardCase == null)
		{
			return;
		}

		if (boardCase.CurrentGroup != null)
		{
			// A dodging group lets the bullet through; a shield on the case takes the hit.
			if (boardCase.CurrentGroup.CanAvoidAttack)
			{
				return;
			}
			if (boardCase.CanDamage(Damage))
			{
				boardCase.DoDamage(Damage);
			}
			Destroy(gameObject);
		}
		else if (SplitCount > 0 && (boardCase.transform.position - transform.position).sqrMagnitude <= SplitDistance)
		{
			Split();
		}
	}

	/// <summary>
	/// Two bullets go out sideways, to the left and right of Direction; more are spread evenly
	/// between those two sides, and a single one keeps the same direction.
	/// </summary>
	private void Split()
	{
		for (int i = 0; i < SplitCount; i++)
		{
			float angle = SplitCount == 1 ? 0f : -90f + 180f * i / (SplitCount - 1);
			float radians = angle * Mathf.PI / 180f;
			float cos = Mathf.Cos(radians);
			float sin = Mathf.Sin(radians);

			BulletSplit bullet = ResourcesManager.Instance.Instantiate<BulletSplit>(ResourcesCollection.Fight, BulletResource);
			bullet.transform.position = transform.position;
			bullet.Direction = new Vector3(Direction.x * cos - Direction.y * sin, Direction.x * sin + Direction.y * cos, 0f);
			bullet.Speed = Speed;
			bullet.Damage = Damage;
			bullet.BulletResource = BulletResource;
			bullet.SplitCount = 0;
		}

		Destroy(gameObject);
	}
}
