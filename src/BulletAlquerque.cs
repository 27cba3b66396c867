/*
 * Pooled bullet that drives its view through state and action names with a stored suffix appended.
 */
using UnityEngine;

public class BulletAlquerque : BulletBase, IPooledObject
{
    public ActorViewStandAlone View;

    private string m_suffix;

    public void SetSuffix(string suffix)
    {
        m_suffix = suffix;

        // Until this runs, m_suffix is null, and C# concatenation treats null as empty, so the
        // bare names are used.
        View.SetState("Idle" + m_suffix);
    }

    public void SetState(string state)
    {
        View.SetState(state + m_suffix);
    }

    public void PlayAction(string action)
    {
        View.PlayAction(action + m_suffix, false);
    }

    public void ResetPooledObject()
	{
		
	}
}
