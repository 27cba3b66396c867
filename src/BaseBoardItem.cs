using UnityEngine;

/// <summary>
/// Something that stands on a board case (BoardCase.CurrentItemOnTile): a rock, a bomb, a coin, a
/// button. The case passes on the groups that enter and leave it; subclasses react through the
/// OnEnter/OnExit hooks and OnInitializeInternal.
/// </summary>
public class BaseBoardItem : MonoBehaviour
{
	/// <summary>
	/// Set by OnEnter when the item is used up; the case then destroys it (BoardCase.Enter).
	/// </summary>
	[HideInInspector]
	public bool DestroyItem;

	protected BoardCase m_currentCase;

	public BoardCase CurrentCase
	{
		get
		{
			return m_currentCase;
		}
		set
		{
			m_currentCase = value;
		}
	}

	/// <summary>
	/// Whether a group may not step onto the case holding this item.
	/// </summary>
	public virtual bool BlockCase
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Puts the item on the case, replacing (and destroying) the item that was there. With
	/// setPosition the item is placed on the case at once; otherwise the caller moves it there.
	/// </summary>
	public void Initialize(BoardCase boardCase, bool setPosition = false)
	{
		m_currentCase = boardCase;
		boardCase.SetItem(this);
		if (setPosition)
		{
			transform.position = boardCase.transform.position;
		}
		OnInitializeInternal();
	}

	protected virtual void OnInitializeInternal()
	{
	}

	public virtual void OnEnter(HeroGroupView currentGroup)
	{
	}

	public virtual void OnExit(HeroGroupView currentGroup)
	{
	}

	/// <summary>
	/// Slides the item to a world position over time seconds, e.g. when an enemy pulls it off its
	/// case.
	/// </summary>
	public void Move(Vector3 position, float time)
	{
		LeanTween.move(gameObject, position, time);
	}
}
