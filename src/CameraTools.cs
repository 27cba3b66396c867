/*
 * Shakes the object this is attached to, normally a camera, by offsetting its local position with
 * Perlin noise whose amplitude shrinks linearly to zero. Shake only records parameters; Update
 * applies them every frame and uses real time, so shakes keep running when timeScale is zero.
 * Overlapping requests merge into one shake rather than stacking. When no shake is active, the
 * position is pinned to the one captured in Start.
 */
using System.Collections;
using UnityEngine;

public class CameraTools : MonoBehaviour {
	private Vector2 m_seed = Vector2.zero;
	private Vector3 m_expectedPosition;
	private float m_shakeDuration;
	private float m_initialShakeDuration;
	private float m_initialShakeAmplitude;
	private float m_shakeAmplitude;
	private float m_shakeFrequency;
	private Vector3 m_initialPosition;
	private Vector3 m_defaultPosition;
	private float m_timeLastUpdate;
	

	// Use this for initialization
	void Start () {
		m_defaultPosition = transform.localPosition;
		// m_timeLastUpdate must be set here, or the first frame's delta would span all the time
		// since startup.
		m_timeLastUpdate = Time.realtimeSinceStartup;
	}

	void OnEnable() {
		// Rest position for a running shake. It is taken on each enable, and Start's default
		// position is taken only once.
		m_initialPosition = transform.localPosition;
	}

	// Update is called once per frame
	void Update ()
	{
		

		// realtimeSinceStartup ignores timeScale, so a shake still plays out while the game is
		// paused.
		float deltaTime = Time.realtimeSinceStartup - m_timeLastUpdate;
		m_timeLastUpdate = Time.realtimeSinceStartup;

		if (m_shakeDuration > 0) {
			m_shakeDuration -= deltaTime;

			if (m_shakeDuration <= 0) {
				// The position snaps back to the position captured on enable when time runs out,
				// not to the default position.
				transform.localPosition = m_initialPosition;
				return;
			}

			// Perlin output in [0,1] is mapped to [-1,1]. Both axes sample the same time
			// coordinate but use different seed rows.
			float x = ((Mathf.PerlinNoise(m_shakeDuration * m_shakeFrequency, m_seed.x) * 2) - 1);
			float y = ((Mathf.PerlinNoise(m_shakeDuration * m_shakeFrequency, m_seed.y) * 2) - 1);

			// The amplitude decays linearly with the remaining time. For example, with an initial
			// amplitude of 0.5 over 1s, 0.25s left gives 0.125.
			m_shakeAmplitude = m_initialShakeAmplitude * (m_shakeDuration / m_initialShakeDuration);

			m_expectedPosition = m_initialPosition + (new Vector3(x, y, 0) * m_shakeAmplitude);
		} else {
			m_expectedPosition = m_defaultPosition;
		}

		transform.localPosition = m_expectedPosition;
	}



	public void Shake(float amplitude, float frequency, float duration, Vector2 seed, float delay) {
		if (delay == 0) {
			Shake(amplitude, frequency, duration, seed);
		} else {
			StartCoroutine(ShakeDelayed(amplitude, frequency, duration, seed, delay));
		}
	}

	IEnumerator ShakeDelayed(float amplitude, float frequency, float duration, Vector2 seed, float delay) {

		yield return new WaitForSeconds(delay);

		Shake(amplitude, frequency, duration, seed);
	 }

	public void Shake(float amplitude, float frequency, float duration, Vector2 seed) {

		// A shorter request is dropped while a longer shake still has more time remaining.
		if (m_shakeDuration > duration) {
			return;
		}

		// The request is compared with the current decayed amplitude, so a weaker request keeps
		// the earlier starting amplitude.
		if (amplitude > m_shakeAmplitude) {
			m_initialShakeAmplitude = amplitude;
		}

		m_shakeFrequency = frequency;

		if (duration > m_shakeDuration) {
			m_shakeDuration = duration;			
		}

		// The decay restarts from the current remaining time, so an accepted request brings the
		// amplitude back up to m_initialShakeAmplitude.
		m_initialShakeDuration = m_shakeDuration;
		
		m_seed = seed;
	}
}
