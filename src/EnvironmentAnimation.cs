/*
 * Plays one of its sprite animations at random intervals between MinDelay and MaxDelay. When there
 * is more than one animation, the previous one is never picked twice in a row.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentAnimation : MonoBehaviour {

    public SpriteAnimation[] Animations;

    public float MaxDelay;
    public float MinDelay;

    private int m_lastIndex;

    private float m_delay;

    void Start()
    {
        // Bad delays are repaired here: Min 0 and Max 0.5 become 1 and 2.
        if (MinDelay <= 0)
        {
            MinDelay = 1;
        }

        if (MaxDelay <= 0 || MaxDelay <= MinDelay)
        {
            MaxDelay = MinDelay + 1;
        }

        for (int i = 0; i < Animations.Length; i++)
        {
            Animations[i].IsPlaying = false;
        }
    }

    void Update()
    {
        // m_delay starts at 0, so the first animation plays on the first frame.
        m_delay -= Time.deltaTime;
        if (m_delay <= 0)
        {
            PlayAnimation();
        }
    }

    private void PlayAnimation()
    {
        m_delay = Random.Range(MinDelay, MaxDelay);
        m_lastIndex = GetNewIndex();
        Animations[m_lastIndex].PlayOnce();
    }

    private int GetNewIndex()
    {
        List<int> possibilities = new List<int>();

        for (int i = 0; i < Animations.Length; i++)
        {
            if (m_lastIndex == i)
            {
                continue;
            }
            possibilities.Add(i);
        }

        // With only one animation there is no other choice, so index 0 is replayed.
        if (possibilities.Count == 0)
        {
            return 0;
        }

        return possibilities[Random.Range(0, possibilities.Count)];
    }
}
