/*
 * Implements a raft that follows its group's center and is sorted by the group's row. Its Apply
 * skips the case and avoid-attack checks, so it always registers with the group.
 */
using UnityEngine;

public class RaftEffect : GroupEffect
{
    public SpriteRenderer Renderer;

    void Update()
    {
        if (m_group == null)
        {
            return;
        }

        transform.position = m_group.GetCenter();
        // Higher rows draw behind lower ones: Y = 2 gives order 4.
        Renderer.sortingOrder = 6 - m_group.GetCase().Y;
    }

    public override void Apply(HeroGroupView group)
    {
        m_group = group;
        m_group.AddGroupEffect(this);
        transform.position = m_group.GetCenter();
        ApplyInternal();
    }

    protected override void StopInternal()
    {
        if (m_group != null)
        {
            m_group.RemoveGroupEffect(this);
        }
    }
}
