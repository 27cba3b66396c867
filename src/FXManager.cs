/*
 * Two per-frame effects, both driven by Begin, End and their own Update. ColorModifier pulses a
 * sprite between black and mid-grey while enabled, and UnitShaker bobs a target transform
 * vertically until its duration runs out.
 */
using UnityEngine;

public class ColorModifier : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer;

    private bool m_enabled;
    private float m_value;

    public void Begin()
    {
        m_enabled = true;
    }

    public void End()
    {
        m_enabled = false;
        SpriteRenderer.color = Color.black;
    }

    private void Update()
    {
        if (!m_enabled)
        {
            return;
        }

        // The phase advances 10π radians per second, which is five full pulses per second. It is
        // never reset, so a new flash continues from the last phase.
        m_value += Time.deltaTime * 10f * Mathf.PI;
        float pow = Mathf.Sin(m_value);
        pow = pow * 0.5f + 0.5f;
        Color color = Color.white * 0.5f;
        color.a = 1f;
        SpriteRenderer.color = Color.Lerp(Color.black, color, pow);
    }
}

public class UnitShaker : MonoBehaviour
{
    public Transform Target;

    private float m_duration;
    private bool m_enabled;
    private float m_value;
    private float m_amplitude = 0.01f;

    /// <summary>
    /// The default duration of int.MaxValue seconds keeps the shake running until End is called.
    /// </summary>
    public void Begin(float duration = int.MaxValue, float amplitude = 0.01f)
    {
        m_duration = duration;
        m_enabled = true;
        m_amplitude = amplitude;
    }

    public void End()
    {
        m_enabled = false;
        Target.localPosition = Vector3.zero;
    }

    private void Update()
    {
        if (m_enabled == false)
        {
            return;
        }

        m_duration -= Time.deltaTime;
        if (m_duration < 0f)
        {
            End();
            return;
        }

        m_value += Time.deltaTime * 10f * Mathf.PI;
        float pow = Mathf.Sin(m_value);
        pow = pow * 0.5f + 0.5f;

        // The offset stays between 0 and the amplitude, so the default 0.01 lifts the target at
        // most 0.01 units; End puts it back at zero.
        Target.localPosition = new Vector3(0f, pow * m_amplitude, 0f);
    }
}
