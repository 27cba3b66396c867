using UnityEngine;

/// <summary>
/// Flies along a Catmull-Rom curve through the points given to Initialize and hits the case under
/// the last point when it gets there.
/// </summary>
public class BulletSpline : BulletBase
{
	public float Speed = 3f;

	/// <summary>
	/// Turns the bullet to face where it is going.
	/// </summary>
	[HideInInspector]
	public bool Rotate;

	private Vector3[] m_points;
	private float m_length;
	private float m_progress;

	/// <summary>
	/// The bullet starts on the first point and ends on the last one.
	/// </summary>
	public void Initialize(Vector3[] points)
	{
		m_points = points;
		m_progress = 0f;
		m_length = 0f;
		for (int i = 1; i < points.Length; i++)
		{
			m_length += (points[i] - points[i - 1]).magnitude;
		}
		transform.position = points[0];
	}

	private void Update()
	{
		if (m_points == null)
		{
			return;
		}

		// The progress along the curve grows by the distance travelled over the length of the
		// polyline through the points, which is close to the curve's own length.
		m_progress += m_length > 0f ? Speed * Time.deltaTime / m_length : 1f;

		Vector3 previous = transform.position;
		transform.position = CatmullRomSpline.GetCatmullRomPosition(m_progress, m_points);

		if (Rotate)
		{
			Vector3 direction = transform.position - previous;
			// Subtracting pi/2 points the sprite's up axis along the direction; 57.29578 converts
			// radians to degrees.
			float angle = Mathf.Atan2(direction.y, direction.x) - 1.57079637f;
			transform.localRotation = Quaternion.Euler(0f, 0f, angle * 57.29578f);
		}

		if (m_progress >= 1f)
		{
			Hit();
		}
	}

	/// <summary>
	/// A dodging group is spared; a shield on the case takes the damage instead of the group.
	/// </summary>
	private void Hit()
	{
		BoardCase boardCase = MainGameplay.Instance.Board.GetNearestCase(m_points[m_points.Length - 1]);
		if (boardCase != null && boardCase.CurrentGroup != null && !boardCase.CurrentGroup.CanAvoidAttack && boardCase.CanDamage(Damage))
		{
			boardCase.DoDamage(Damage);
		}

		Destroy(gameObject);
	}
}
