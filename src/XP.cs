/*
 * XP pickup holding XPCount that flies to Destination at Speed units per second with the same
 * fading bounce as Gold, and destroys itself within 0.25 units of any player group.
 */
using UnityEngine;

public class XP : MonoBehaviour {
    public int XPCount;
    public Vector3 Destination;
    public float Speed = 3.0f;
    public GameObject Visual;

    private float m_timer = 0;
    private float m_heightModifier = 2;
    private float m_timerModifier = 1f;
    private void Update() {
        m_heightModifier -= Time.deltaTime;
        m_timer += Time.deltaTime;
        m_timerModifier += Time.deltaTime;
        if (m_heightModifier < 0f) {
            m_heightModifier = 0f;
        }
        Visual.transform.localPosition = new Vector3(0, Mathf.Abs(Mathf.Sin(m_timer* m_timerModifier) * m_heightModifier), 0);

        var dir = (Destination - transform.position);
        float distance = dir.magnitude;
        float moveNeeded = Speed * Time.deltaTime;

        Vector3 newPos = transform.position;
        // Snaps to Destination when this frame's step would reach or pass it, which also avoids
        // dividing by a zero distance.
        if (moveNeeded >= distance) {
            newPos = Destination;
        } else {
            newPos += (dir / distance) * moveNeeded;
        }
        transform.position = newPos;

        foreach (var groupView in MainGameplay.Instance.PlayerGroups) {
            float sqrDist = (groupView.transform.position - transform.position).sqrMagnitude;
            // 0.0625 is a squared distance, which means 0.25 units.
            if (sqrDist < 0.0625f) {
                Destroy(gameObject);
                return;
            }
        }


    }
}
