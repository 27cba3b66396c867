/*
 * Each frame, sets the sprite's sorting order from its position plus Offset.
 */
using UnityEngine;

public class OrderInLayerRuntime : MonoBehaviour
{
	public int Offset;

	public SpriteRenderer Renderer;

	private void Awake()
	{
		if (this.Renderer == null)
		{
			this.Renderer = base.GetComponent<SpriteRenderer>();
		}
	}

	/// <summary>
	/// LateUpdate runs after Update, so the order reflects this frame's movement.
	/// </summary>
	private void LateUpdate()
	{
		this.Renderer.sortingOrder = GraphicsTool.GetSorting(base.transform.position) + this.Offset;
	}
}
