/*
 * Freezes game time for a span measured in real seconds, then restores normal speed. Instance
 * creates the GameObject and component on first access. Awake disables the component, so Update
 * only ticks between StopTime and RestartTime.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private static TimeManager s_instance;

    private float m_timer = 0.0f;
    private float m_lastUpdate = 0.0f;

    public static TimeManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject gameObject = new GameObject("TimeManager");
                s_instance = gameObject.AddComponent<TimeManager>();
            }            

            return s_instance;
        }
    }

    private void Awake()
    {
        enabled = false;
    }

    public void StopTime(float timer)
    {
        enabled = true;
        Time.timeScale = 0.0f;
        m_timer = timer;

        // Real time is used because Time.deltaTime is zero while timeScale is 0.
        m_lastUpdate = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float delta = Time.realtimeSinceStartup - m_lastUpdate;
        m_lastUpdate = Time.realtimeSinceStartup;

        m_timer -= delta;
        // E.g. StopTime(0.5) restores time on the first frame that sees more than 0.5 real seconds
        // elapsed.
        if (m_timer < 0.0f)
        {
            RestartTime();
        }
    }

    public void RestartTime()
    {
        enabled = false;
        // Sets the scale back to 1 whatever it was before StopTime.
        Time.timeScale = 1.0f;
    }
}
