/*
 * Base for projectiles: it holds Damage and Target, and re-sorts the sprite each LateUpdate from
 * its position plus SortingOffset.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour
{
	public SpriteRenderer SpriteRenderer;
	public int SortingOffset;

    public const float CaseSize = 0.11f;

	[HideInInspector]
	public int Damage;
	[HideInInspector]
	public UnitView Target;

	private void LateUpdate()
	{
		SpriteRenderer.sortingOrder = GraphicsTool.GetSorting(transform.position) + SortingOffset;
	}

	public static Vector3 OffsetHitEnemy()
	{
		// x falls in [-0.05, 0.05) and y in [0.03, 0.23].
		return new Vector3(Random.value * 0.1f - 0.05f, 0.03f + Random.value / 5f, 0f);
	}
}
