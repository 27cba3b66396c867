/*
 * Coin that flies toward Destination at Speed units per second while its Visual bounces, and
 * destroys itself once it comes within 0.5 units of any player unit.
 */
using UnityEngine;

public class Gold : MonoBehaviour {
    public Vector3 Destination;
    public float Speed = 3.0f;
    public GameObject Visual;

    private float m_timer = 0;
    private float m_heightModifier = 2;
    private float m_timerModifier = 1f;

    private void Update() {
        // The bounce height falls from 2 to 0 over two seconds while its frequency rises. At one
        // second, a height of 1 and a rate of 2 give a bounce of |sin(2)|, about 0.91.
        m_heightModifier -= Time.deltaTime;
        m_timer += Time.deltaTime;
        m_timerModifier += Time.deltaTime;
        if (m_heightModifier < 0f) {
            m_heightModifier = 0f;
        }
        Visual.transform.localPosition = new Vector3(0, Mathf.Abs(Mathf.Sin(m_timer * m_timerModifier) * m_heightModifier), 0);

        var dir = (Destination - transform.position);
        float distance = dir.magnitude;
        float moveNeeded = Speed * Time.deltaTime;

        Vector3 newPos = transform.position;
        // Snaps onto the destination when this frame's step would overshoot it.
        if (moveNeeded >= distance) {
            newPos = Destination;
        } else {
            newPos += (dir / distance) * moveNeeded;
        }
        transform.position = newPos;

        foreach (var unit in MainGameplay.Instance.PlayerUnits) {
            float sqrDist = (unit.transform.position - transform.position).sqrMagnitude;
            // 0.25 is a squared distance, which means 0.5 units.
            if (sqrDist < 0.25f) {
                Destroy(gameObject);
                return;
            }
        }
    }
}
