/*
 * Shakes any transform around the local position it had at construction, using Perlin noise with
 * linearly decaying amplitude and real time, so it ignores timeScale. Because this class is not a
 * component, its coroutines run on the MonoBehaviour passed in. Shake merges each request into one
 * shared state and starts ShakeRoutine. ShakeRoutine steps that state once per frame until the
 * time runs out, then restores the rest position. The delayed overload waits in scaled time first.
 */
using System.Collections;
using UnityEngine;


public class ShakeTools {


	private MonoBehaviour m_monoInstance;
	Transform m_item;
	private Vector2 m_seed = Vector2.zero;
	private Vector3 m_expectedPosition;
	private float m_shakeDuration;
	private float m_initialShakeDuration;
	private float m_initialShakeAmplitude;
	private float m_shakeAmplitude;
	private float m_shakeFrequency;
	private Vector3 m_initialPosition;
	private float m_timeLastUpdate;

	public ShakeTools(Transform item, MonoBehaviour monobehaviour) {
		m_item = item;
		// The rest position is captured once, so moving the item elsewhere later does not change
		// where a shake returns it.
		m_initialPosition = m_item.localPosition;
		m_timeLastUpdate = Time.realtimeSinceStartup;
		m_monoInstance = monobehaviour;
	}

	IEnumerator ShakeRoutine() {
		while (m_shakeDuration > 0) {
			// A real-time delta, so the shake continues while timeScale is zero.
			float deltaTime = Time.realtimeSinceStartup - m_timeLastUpdate;
			m_timeLastUpdate = Time.realtimeSinceStartup;
			
			m_shakeDuration -= deltaTime;
			if (m_shakeDuration <= 0) {
				// No yield here: the loop condition fails next and the routine ends with the item
				// at rest.
				m_item.localPosition = m_initialPosition;
			} else {
				float x = ((Mathf.PerlinNoise(m_shakeDuration * m_shakeFrequency, m_seed.x) * 2) - 1);
				float y = ((Mathf.PerlinNoise(m_shakeDuration * m_shakeFrequency, m_seed.y) * 2) - 1);
				
				m_shakeAmplitude = m_initialShakeAmplitude * (m_shakeDuration / m_initialShakeDuration);

				// Extra uniform jitter in [-0.8,0.8] is added on x only, so horizontal motion is
				// rougher. For example, noise 0.2 plus jitter 0.5 at amplitude 0.1 gives an x
				// offset of 0.07.
				m_expectedPosition = m_initialPosition + ((new Vector3(x + Random.Range(-0.8f, 0.8f), y, 0)) * m_shakeAmplitude);
				
				m_item.localPosition = m_expectedPosition;
				yield return new WaitForEndOfFrame();
			}
		}
		
		m_item.localPosition = m_initialPosition;
		yield break;
	}

    public void Shake(float amplitude, float frequency, float duration, Vector2 seed, float delay)
    {
        if (delay == 0)
        {
            Shake(amplitude, frequency, duration, seed); 
        }
        else
        {
            m_monoInstance.StartCoroutine(ShakeDelayed(amplitude, frequency, duration, seed, delay));
        }
    }

    IEnumerator ShakeDelayed(float amplitude, float frequency, float duration, Vector2 seed, float delay)
    {

        yield return new WaitForSeconds(delay);

        Shake(amplitude, frequency, duration, seed);
    }



	public void Shake(float amplitude, float frequency, float duration, Vector2 seed) {
		
		// A shorter request is ignored while a longer shake still has time remaining.
		if (m_shakeDuration > duration) {
			return;
		}
		
		if (amplitude > m_shakeAmplitude) {
			m_initialShakeAmplitude = amplitude;
		}
		
		m_shakeFrequency = frequency;
		
		// Resetting the timestamp when idle keeps the first delta from including all the idle time
		// since the last shake, which could end a new shake on its first step.
		if (m_shakeDuration <= 0) {
			m_timeLastUpdate = Time.realtimeSinceStartup;
		}
		
		if (duration > m_shakeDuration) {
			m_shakeDuration = duration;			
		}

		m_initialShakeDuration = m_shakeDuration;
		
		m_seed = seed;
		
		// Each accepted call starts another ShakeRoutine, and all of them read and write these
		// same fields.
		m_monoInstance.StartCoroutine(ShakeRoutine());
	}

}
