/*
 * Sets the sorting order once at Start from position plus Offset, so later moves don't change it.
 */
using UnityEngine;

public class OrderInLayerStatic : MonoBehaviour
{
	public int Offset;

	public SpriteRenderer Renderer;

	private void Start()
	{
		if (this.Renderer == null)
		{
			this.Renderer = base.GetComponent<SpriteRenderer>();
		}
		this.Renderer.sortingOrder = GraphicsTool.GetSorting(base.transform.position) + this.Offset;
	}
}
