using UnityEngine;

/// <summary>
/// Catmull-Rom curve through a list of points: it passes through every point, with the end points
/// repeated as their own neighbours.
/// </summary>
public static class CatmullRomSpline
{
	/// <summary>
	/// t runs from 0 (the first point) to 1 (the last one), each segment between two points taking
	/// an equal share: with 5 points, t = 0.5 is the third point.
	/// </summary>
	public static Vector3 GetCatmullRomPosition(float t, Vector3[] points)
	{
		int last = points.Length - 1;
		if (last <= 0)
		{
			return points[0];
		}

		float scaled = Mathf.Clamp01(t) * last;
		int index = Mathf.Min(Mathf.FloorToInt(scaled), last - 1);
		float u = scaled - index;

		Vector3 p0 = points[index > 0 ? index - 1 : 0];
		Vector3 p1 = points[index];
		Vector3 p2 = points[index + 1];
		Vector3 p3 = points[index + 2 <= last ? index + 2 : last];

		Vector3 a = 2f * p1;
		Vector3 b = p2 - p0;
		Vector3 c = 2f * p0 - 5f * p1 + 4f * p2 - p3;
		Vector3 d = 3f * p1 - p0 - 3f * p2 + p3;

		return 0.5f * (a + b * u + c * (u * u) + d * (u * u * u));
	}
}
