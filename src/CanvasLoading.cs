/*
 * Fades a CanvasGroup's alpha up or down. Fade and UnFade only set the direction, and Update
 * changes alpha by deltaTime / Timer each frame. Instance holds the most recently awakened
 * component.
 */
using UnityEngine;
using UnityEngine.UI;


public class CanvasLoading : MonoBehaviour {
    public static CanvasLoading Instance;

    public CanvasGroup CanvasGroup;
    public Canvas Canvas;
    const float Timer = .2f;

    enum FadeState {
        None,
        Fade,
        Unfade
    };

    FadeState m_fadeState;

    void Awake() {
        Instance = this;
    }



    public void SetBlack() {
        CanvasGroup.alpha = 1f;
    }

    public void UnFade(float timer = Timer) {
        m_fadeState = FadeState.Unfade;
    }

    internal void Fade(float timer = Timer) {
        m_fadeState = FadeState.Fade;
    }

    public void Update() {
        if (m_fadeState == FadeState.Fade) {
            // At 60 frames per second each step is about 0.083, so going from 0 to 1 takes about
            // 12 frames.
            CanvasGroup.alpha += Time.deltaTime / Timer;

            if (CanvasGroup.alpha > 1.0f) {
                m_fadeState = FadeState.None;
            }
        } else if (m_fadeState == FadeState.Unfade) {
            CanvasGroup.alpha -= Time.deltaTime / Timer;

            if (CanvasGroup.alpha < 0.0f) {
                m_fadeState = FadeState.None;
            }
        }
    }
}
