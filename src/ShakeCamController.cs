/*
 * Drives shakes on the main camera's CameraTools from ShakeParams entries set in the inspector. If
 * shakeOnEnable is set, every entry plays in sequence when the object is enabled; Shake(i) plays
 * one entry at once, without its delay. An entry plays by re-issuing its shake every frame for its
 * duration. The entry's decay is passed as the CameraTools duration, so the shake fades out over
 * that many seconds after the last re-issue.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShakeCamController : MonoBehaviour {
	
	[Serializable]
	private class ShakeParams {
		public float delay = 0;
		public float amplitude;
		public float frequency;
		public float duration;
		public float decay;
		public bool randomSeed = false;
		public Vector2 seed = new Vector2(0,0);
	}
	
	[SerializeField]
    private bool shakeOnEnable;

	[SerializeField]
	private ShakeParams[] shakeParams;
	
    private CameraTools cameraTools;
	private WaitForEndOfFrame wait;

    // Use this for initialization
    void Start () {
        wait = new WaitForEndOfFrame();

        if (cameraTools == null) {
            cameraTools = Camera.main.GetComponent<CameraTools>();
        }
    }
	
	void OnEnable() {
		if (shakeOnEnable) {
			StartCoroutine(MultiShakeCoroutine());
		}		
	}
	
	IEnumerator MultiShakeCoroutine() {
		// A local wait object is used because the field is assigned only in Start, which runs
		// after OnEnable.
		WaitForEndOfFrame wait = new WaitForEndOfFrame();
		for (int i = 0; i < shakeParams.Length; i++) {
            // Delays add up in sequence, so each entry's delay counts from the end of the previous
            // entry.
            yield return new WaitForSeconds(shakeParams[i].delay);       
            float elasped = 0f;
            // The <= test means a zero duration still issues one shake.
            while (elasped <= shakeParams[i].duration) {
                DoShake(i);
                // Time.deltaTime is scaled, so this loop never finishes while timeScale is zero,
                // even though CameraTools runs in real time.
                elasped += Time.deltaTime;
                yield return wait;
            }
		}
	}
	
	IEnumerator ShakeCoroutine(int i) {
        float elasped = 0f;
        while (elasped <= shakeParams[i].duration) {
            DoShake(i);
             elasped += Time.deltaTime;
             yield return wait;
        }
	}

    public void Shake(int i)
    {
        StartCoroutine(ShakeCoroutine(i));
    }

    private void DoShake(int i)
    {
         Vector2 seed;
            // With randomSeed, new Perlin rows are picked every frame, so the motion jumps instead
            // of flowing smoothly.
            if (shakeParams[i].randomSeed) {
                seed.x = UnityEngine.Random.value;
                seed.y = UnityEngine.Random.value;
            } else {
                seed = shakeParams[i].seed;
            }
            // Looked up lazily because DoShake can run from OnEnable before Start has found the
            // camera.
            if (cameraTools == null) {
                cameraTools = Camera.main.GetComponent<CameraTools>();
            }
            // CameraTools ignores requests shorter than its remaining time. Repeating the same
            // decay every frame keeps topping it back up; for example, decay 0.3 falls to about
            // 0.283 after one frame and the next call resets it to 0.3.
            cameraTools.Shake(shakeParams[i].amplitude, shakeParams[i].frequency, shakeParams[i].decay, seed);
    }
}
