/*
 * Reward pickup that bounces while flying toward Destination, then toward a hero. The bounce
 * height drops by one per second from 2. Once it reaches 0, the destination follows the target
 * hero. Within 0.5 units of the target, a gold reward adds Quantity gold and the object is
 * destroyed; XP adds nothing.
 */
using UnityEngine;

public class WinRewardCollectable : MonoBehaviour, IPooledObject
{
    [HideInInspector] public Vector3 Destination;
    public GameObject   Visual;
    public RewardType   RewardType;
    public HeroView   Target;

    float               m_timer;
    [HideInInspector] public float Speed = 3;
    public int          Quantity = 10;
    float m_heightModifier = 2;
    float m_timerModifier = 1;

    void Update()
    {
        // If the target is gone, the gold is granted straight away, whatever the RewardType.
        if (Target == null)
        {
            PlayerGameplay.Instance.AddGold(Quantity, true);
            Destroy(gameObject);
            return;
        }

        m_heightModifier -= Time.deltaTime;
        m_timer += Time.deltaTime;
        m_timerModifier += Time.deltaTime;

        if (m_heightModifier < 0)
            m_heightModifier = 0;

        // The absolute sine keeps the visual at or above its base, and the bounce speeds up as
        // m_timerModifier grows.
        Visual.transform.localPosition = new Vector3(0, Mathf.Abs(Mathf.Sin(m_timer * m_timerModifier) * m_heightModifier), 0);

        Vector3 vector = Destination - transform.position;
        float distance = vector.magnitude;
        float step = Speed * Time.deltaTime;
        Vector3 vector3 = transform.position;
        if (step >= distance)
        {
            vector3 = Destination;
        }
        else
        {
            vector3 += vector * step;
        }

        if (m_heightModifier <= 0)
            Destination = Target.transform.position;

        transform.position = vector3;
        vector = Target.transform.position - transform.position;

        if (vector.sqrMagnitude < 0.25f)
        {
            switch (RewardType)
            {
                case RewardType.GOLD:
                    PlayerGameplay.Instance.AddGold(Quantity, true);
                    break;
                case RewardType.XP:
                    break;
            }
            Destroy(gameObject);
        }
    }
    public void ResetPooledObject()
    {
        Debug.LogError("TODO RESET on " + name);
    }
}
