/*
 * Base for companions attached to a hero group; the empty virtual hooks let subclasses react to
 * the fight's start, its end and the group's death.
 */
using UnityEngine;

public class CompanionEntity : MonoBehaviour
{
    public SpriteRenderer Renderer;
    public float Speed;
    public float Damage;

	[HideInInspector]
	public float CompanionIndex;

	protected HeroGroupView m_group;

	/// <summary>
	/// Keeps the group and registers this companion with it; subclasses must call this base before
	/// using m_group.
	/// </summary>
	public virtual void Initialize(HeroGroupView group)
	{
		m_group = group;
		m_group.AddCompanion(this);
	}

	public virtual void Update()
	{
	}

	public virtual void OnStartFight()
	{
	}
	
	public virtual void OnGroupDeath()
	{
	}

	public virtual void OnEndFight()
	{
	}
    
	/// <summary>
	/// Hiding deactivates the whole GameObject, so Update also stops running until ShowRenderer.
	/// </summary>
	public virtual void HideRenderer()
    {
        gameObject.SetActive(false);
    }

	public virtual void ShowRenderer()
    {
        gameObject.SetActive(true);
    }
}
