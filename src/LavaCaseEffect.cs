using UnityEngine;

/// <summary>
/// The ground of a lava-world case. LavaBoard gives one to every case as inert rock; it comes into
/// play when the fight starts (SetCase). Enemy attacks fracture it; a fractured case mends after
/// GameplayDatas.LavaCaseTimeToMend, but gives way into lava if a group steps onto it first. Lava
/// burns the group standing in it every damage interval and cools back to ground after
/// GameplayDatas.LavaCaseTimeToRestore.
/// </summary>
public class LavaCaseEffect : BoardCaseEffect
{
	/// <summary>
	/// Shows the state: it has one state per LavaCaseState name, and may have an action of the same
	/// name for the change into it.
	/// </summary>
	public ActorView View;

	private LavaCaseState m_currentState = LavaCaseState.Normal;
	private BoardCase m_case;
	private float m_stateTimer;

	private int m_damage;
	private float m_damageInterval;
	private float m_damageTimer;
	private bool m_damageUpdate;

	public LavaCaseState CurrentState
	{
		get
		{
			return m_currentState;
		}
	}

	/// <summary>
	/// Groups are not placed on fractured ground or in lava.
	/// </summary>
	public override bool IsDangerous
	{
		get
		{
			return m_currentState == LavaCaseState.Fractured || m_currentState == LavaCaseState.Lava;
		}
	}

	/// <summary>
	/// Changes the state and restarts its timer. With immediate the new look shows at once,
	/// otherwise the change plays first when the view has an action for it.
	/// </summary>
	public void SetState(LavaCaseState state, bool immediate = false)
	{
		m_currentState = state;
		m_stateTimer = 0f;
		m_damageTimer = 0f;

		string name = state.ToString();
		if (!immediate && View.HasAction(name))
		{
			View.PlayAction(name);
		}
		View.SetState(name);
	}

	/// <summary>
	/// Lava keeps burning: the state only changes when the case is not lava.
	/// </summary>
	public void SetStateIfNotLava(LavaCaseState state)
	{
		if (m_currentState != LavaCaseState.Lava)
		{
			SetState(state);
		}
	}

	/// <summary>
	/// Damage the lava deals, and the seconds between two burns.
	/// </summary>
	public void SetDamage(int damage, float interval)
	{
		m_damage = damage;
		m_damageInterval = interval;
	}

	/// <summary>
	/// Turns the burning of the group in the lava on or off.
	/// </summary>
	public void SetDamageUpdate(bool update)
	{
		m_damageUpdate = update;
	}

	/// <summary>
	/// Brings the case into play at the start of the fight: inert rock becomes ground and the lava
	/// can burn.
	/// </summary>
	public void SetCase(BoardCase boardCase)
	{
		m_case = boardCase;
		if (m_currentState == LavaCaseState.Rock)
		{
			SetState(LavaCaseState.Normal, true);
		}
		SetDamageUpdate(true);
	}

	/// <summary>
	/// Fractured ground gives way under a group stepping onto it. A group already standing on
	/// ground that cracks is not dropped until it steps on it again.
	/// </summary>
	public override void OnEnter(HeroGroupView currentGroup)
	{
		if (currentGroup != null && m_currentState == LavaCaseState.Fractured)
		{
			SetState(LavaCaseState.Lava);
		}
	}

	private void Update()
	{
		if (m_case == null)
		{
			return;
		}

		m_stateTimer += Time.deltaTime;

		if (m_currentState == LavaCaseState.Fractured && m_stateTimer >= MainGameplay.Instance.Datas.LavaCaseTimeToMend)
		{
			SetState(LavaCaseState.Normal);
		}
		else if (m_currentState == LavaCaseState.Lava)
		{
			if (m_damageUpdate && m_case.CurrentGroup != null)
			{
				m_damageTimer -= Time.deltaTime;
				if (m_damageTimer <= 0f)
				{
					m_damageTimer = m_damageInterval;
					m_case.DoDamage(m_damage);
				}
			}

			if (m_stateTimer >= MainGameplay.Instance.Datas.LavaCaseTimeToRestore)
			{
				SetState(LavaCaseState.Normal);
			}
		}
	}
}
