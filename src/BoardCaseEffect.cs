/*
 * Base tile effect: its hooks do nothing and IsDangerous is false until a subclass overrides them.
 */
using UnityEngine;


public class BoardCaseEffect : MonoBehaviour 
{
	public virtual bool IsDangerous
	{
		get
		{
			return false;
		}
	}

	public virtual void ApplyEffect(HeroGroupView group)
	{
	}

	public virtual void OnEnter(HeroGroupView currentGroup)
	{

	}

	public virtual void OnExit(HeroGroupView currentGroup)
	{

	}
}
