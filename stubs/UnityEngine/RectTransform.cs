// Stand-in for the Unity engine (UnityEngine.RectTransform, UnityEngine.RectTransformUtility): the
// Transform of a UI object, holding its anchors, pivot and size. There is no layout: the anchored position
// is the local position's x and y.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		private RectTransform()
		{
		}

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>Copies the layout values of another RectTransform (Instantiate).</summary>
		internal void CopyRectValues(RectTransform other)
		{
			anchorMin = other.anchorMin;
			anchorMax = other.anchorMax;
			pivot = other.pivot;
			sizeDelta = other.sizeDelta;
		}
	}

	public static class RectTransformUtility
	{
		/// <summary>The world point under a screen point, on the plane of the rectangle: through the camera
		/// when there is one, else the screen point itself (an overlay canvas).</summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			float z = rect.position.z;
			if (cam == null)
			{
				worldPoint = new Vector3(screenPoint.x, screenPoint.y, z);
				return true;
			}
			worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z - cam.transform.position.z));
			worldPoint.z = z;
			return true;
		}
	}
}
