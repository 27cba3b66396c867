using UnityEngine;

/// <summary>
/// Sits on the fight camera and tells other scripts how much of the world it shows.
/// </summary>
public class CameraBehaviour : MonoBehaviour
{
	public static CameraBehaviour Instance;

	private Camera m_camera;

	/// <summary>
	/// Half the visible width in world units: the orthographic half height times the screen's
	/// width over its height.
	/// </summary>
	public float HalfWidth
	{
		get
		{
			return m_camera.orthographicSize * Screen.width / Screen.height;
		}
	}

	private void Awake()
	{
		Instance = this;
		m_camera = GetComponent<Camera>();
	}
}
