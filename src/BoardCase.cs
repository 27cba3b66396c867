/*
 * Holds the state of one board tile: the hero group on it, an optional item, a ground effect, a
 * shield and a list of boosts. Enter and Exit pass a group's arrival and departure on to the item
 * and the effect, and Enter also drops an item that asks to be destroyed. A shield absorbs hits
 * through CanDamage until its count runs out. Boosts combine into one multiplier per boost type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoardCase : MonoBehaviour 
{
	public int X;
	public int Y;
	[HideInInspector] public HeroGroupView CurrentGroup;
	[HideInInspector] public Collider2D Collider;
	/// <summary>
	/// The free-case searches in GameBoard skip tiles with either flag set.
	/// </summary>
	public bool Reserved;
	public bool Blocked;

	private BoardCaseEffect m_currentEffectOnTile;
	[HideInInspector] public BoardCaseEffect CurrentEffectOnTile
	{
		get
		{
			return m_currentEffectOnTile;
		}
	}

	private BaseBoardItem m_currentItemOnTile;
	[HideInInspector] public BaseBoardItem CurrentItemOnTile
	{
		get
		{
			return m_currentItemOnTile;
		}
	}

	private ShieldSpell m_shield;

	/// <summary>
	/// Entries can turn null once their objects are destroyed; Enter prunes them and
	/// GetBoostModifier skips them.
	/// </summary>
	private List<BoostSpell> m_boosts = new List<BoostSpell>();

    public void Awake()
    {
		Collider = GetComponent<BoxCollider2D>();
	}

	public bool HasShield()
	{
		return m_shield != null;
	}

	/// <summary>
	/// Requires a shield. The reference is cleared at once, so HasShield turns false, while the
	/// object lives half a second longer for the break animation.
	/// </summary>
	public void DestroyShield()
	{
		m_shield.View.PlayAction("Break");

		TimeManager.Instance.StopTime(0.1f);
		BaseGameEvent.ShakeCameraLittle(0.2f);

        GameObject.Destroy(m_shield.gameObject, 0.5f);
		m_shield = null;
	}

	/// <summary>
	/// Returns false whenever a shield was present, even when this hit broke it, so a shielded tile
	/// never passes the hit on.
	/// </summary>
	public bool CanDamage(float strength)
	{
		if (m_shield != null)
        {
			m_shield.Hit(strength);
			if (m_shield.DamageCount <= 0)
			{
				DestroyShield();
			}
			return false;
		}

		return true;
	}

	public void Enter(HeroGroupView currentGroup)
	{
		// Clean boosts : sometimes is in list but destroy or disabled
		for (int i = m_boosts.Count - 1; i >= 0; i--)
		{
			if (m_boosts[i] == null)
			{
				m_boosts.RemoveAt(i);
			}
		}

		if (CurrentItemOnTile != null)
		{
			CurrentItemOnTile.OnEnter(currentGroup);

			// Need to destroy item ?
			if (CurrentItemOnTile.DestroyItem)
			{
				// SetItem(null) never destroys the old item, so it is destroyed here first.
				Destroy(CurrentItemOnTile.gameObject);
				SetItem(null);
			}
		}

		if (CurrentEffectOnTile != null)
		{
			CurrentEffectOnTile.OnEnter(currentGroup);
		}
	}

	public void Exit(HeroGroupView currentGroup)
	{
		if (CurrentItemOnTile != null)
		{
			CurrentItemOnTile.OnExit(currentGroup);
		}

		if (CurrentEffectOnTile != null)
		{
			CurrentEffectOnTile.OnExit(currentGroup);
		}
	}

	public void SetShield(ShieldSpell shield)
	{
		if (m_shield != null)
		{
			Destroy(m_shield.gameObject);
			m_shield = null;
		}

		m_shield = shield;
	}

    public void SetBoost(BoostSpell boost)
    {
		m_boosts.Add(boost);
	}

    /// <summary>
    /// Multiplies the values of matching boosts: values 1.5 and 2 give 3, and no match gives 1.
    /// </summary>
    public float GetBoostModifier(BoostSpell.BoostType type)
    {
		var modifier = 1f;
        foreach (var boost in m_boosts)
        {
			if(boost != null && boost.IsType(type))
            {
				modifier *= boost.BoostValue;
			}
        }

		return modifier;
	}

	#region Damage
	/// <summary>
	/// Do damage to group on case
	/// </summary>
	/// <param name="damage"></param>
	public void DoDamage(int damage)
	{
		if (CurrentGroup == null)
		{
			return;
		}

		if(CurrentGroup.CanAvoidAttack)
        {
			return;
        }

        CurrentGroup.AreaDamage(damage, false, true);
    }
	#endregion

	public BaseBoardItem SetItemOnCase(System.Enum resource)
	{
		var item = ResourcesManager.Instance.Instantiate<BaseBoardItem>(ResourcesCollection.Fight, resource);

		// Set up
		item.transform.position = transform.position;
		item.CurrentCase = this;
		SetItem(item);
		StartCoroutine(EnterItemNextFrame());
		return item;
	}

	/// <summary>
	/// Runs the full Enter, so the tile effect's OnEnter also fires again for the group already
	/// standing here.
	/// </summary>
	IEnumerator EnterItemNextFrame()
	{
		yield return new WaitForEndOfFrame();

		if (CurrentGroup != null)
		{
			Enter(CurrentGroup);
		}
	}

	public void SetEffect(BoardCaseEffect effect)
	{
		if (m_currentEffectOnTile != effect && m_currentEffectOnTile != null)
		{
			Destroy(m_currentEffectOnTile.gameObject);
		}
		m_currentEffectOnTile = effect;
	}

	/// <summary>
	/// Destroys the old item only when a different non-null item replaces it; null just drops the
	/// reference.
	/// </summary>
	public void SetItem(BaseBoardItem newItem)
	{
		if (newItem != m_currentItemOnTile && m_currentItemOnTile != null && newItem != null)
		{
			Destroy(m_currentItemOnTile.gameObject);
		}
		m_currentItemOnTile = newItem;
	}

	/// <summary>
	/// Unlike SetEffect, this does not destroy the previous effect, and the new effect must be
	/// non-null.
	/// </summary>
	public void SetCaseEffect(BoardCaseEffect caseEffect)
	{
		m_currentEffectOnTile = caseEffect;
		m_currentEffectOnTile.transform.position = transform.position;
	}

	public override string ToString()
	{
		return "X : " + X + " ; Y : " + Y;
	}
}
