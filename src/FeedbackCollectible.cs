/*
 * Flies a collectible feedback object from a start point toward a destination on a curving path,
 * then invokes ActionOnEnd with ActionAmount and destroys itself. Initialize places the object,
 * aims it at a random angle around the straight line to the target and scales its speed by screen
 * height. Update bends the heading toward the target each frame and ends the flight when the
 * target is reached or the distance starts to grow.
 */
using System;
using UnityEngine;

public class FeedbackCollectible : MonoBehaviour
{
    private const float SPEED_SCALER = 2436.0f;
    public float Speed = 2f;
    public float SpreadAngle = (float)Math.PI / 4.0f;

    public Action<int> ActionOnEnd;
    [HideInInspector]
    public int ActionAmount;

    private Vector3 m_direction = new Vector3();
    private Vector3 m_destination = new Vector3();
    private float m_midDistance;

    private float m_speedScalerY = 1.0f;

    public void Initialize(Vector3 position, Vector3 destination, Vector3 initialDirection)
    {
        // Speed scales with Screen.height / 2436; for a screen 1218 pixels high the scaler is 0.5.
        m_speedScalerY = Screen.height / SPEED_SCALER;

        transform.position = position;
        m_destination = destination;

        Vector3 v = (destination - position);
        v.Normalize();
        float angle = (float)Math.Atan2(v.y, v.x);
        // Adds a random offset of up to ±SpreadAngle radians, which is ±π/4 by default.
        angle += UnityEngine.Random.Range(-SpreadAngle, SpreadAngle);
        m_direction = new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle));

        // Beyond this distance, two-thirds of the starting distance, the heading only drifts
        // toward the target; closer in, it points straight at it.
        m_midDistance = (m_destination - transform.position).magnitude / 1.5f;
    }

    private float m_lastDistance = float.MaxValue;
    public void Update()
    {
        Vector3 v = m_destination - transform.position;
        float distance = v.magnitude;

        // If the distance grew since the last frame, the object has passed the target, so the
        // flight ends.
        if (m_lastDistance < distance)
        {
            if (ActionOnEnd != null) ActionOnEnd(ActionAmount);
            Destroy(gameObject);
            return;
        }

        m_lastDistance = distance;

        if (distance > m_midDistance)
        {
            m_direction += v * Time.deltaTime * 15f * 0.001f;
        }
        else
        {
            m_direction = v * Time.deltaTime * 15f * 0.001f;
        }

        m_direction.Normalize();
        float calFrameSpeed = Speed * Time.deltaTime * m_speedScalerY;
        // Ends when this frame's step would reach or pass the target, so the object never lands
        // beyond it.
        if (distance <= calFrameSpeed)
        {
            if (ActionOnEnd != null) ActionOnEnd(ActionAmount);
            Destroy(gameObject);
            return;
        }

        transform.position += calFrameSpeed * m_direction;
    }
}
