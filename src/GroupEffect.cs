/*
 * Base for effects placed on a hero group's cell. A non-buff effect is destroyed at once if the
 * group can avoid attacks; otherwise it registers with the group. Stop unregisters it, runs
 * StopInternal, then destroys it.
 */
using UnityEngine;

public class GroupEffect : MonoBehaviour
{
	public bool BuffEffect;
	protected HeroGroupView m_group;

	public virtual void Apply(HeroGroupView group)
	{
		m_group = group;
		BoardCase l_case = group.GetCase();
		
		// A group with no case gets nothing; the effect stays unplaced.
		if (l_case == null)
		{
			return;
		}

		if (!BuffEffect)
		{
			if (group.CanAvoidAttack)
			{
				Stop();
				return;
			}

			m_group.AddGroupEffect(this);
		}

		transform.position = l_case.transform.position;

		ApplyInternal();
	}

    protected virtual void ApplyInternal()
    {
    }

    public void Stop()
    {
        if (!BuffEffect && m_group != null)
        {
            m_group.RemoveGroupEffect(this);
        }

        StopInternal();
        Destroy(gameObject);
    }

	protected virtual void StopInternal()
	{
	}

    public virtual void Click()
    {
    }
}
