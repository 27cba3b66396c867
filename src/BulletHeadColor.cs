using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A queen's head thrown on the board by the cemetery boss. Like BulletColor it only hurts (through
/// its Damager) while its colour differs from the board's, and it follows the board's colour
/// changes. Once moving it rolls from case to case, to a random neighbour each time, avoiding the
/// case it just left.
/// </summary>
public class BulletHeadColor : BulletBase
{
	public ActorViewStandAlone View;
	public MagicBarrier Damager;

	[HideInInspector]
	public float Speed;

	[HideInInspector]
	public bool IsBlue;

	private AIBossCemetery m_bossAI;
	private BoardCase m_case;
	private BoardCase m_previousCase;
	private BoardCase m_nextCase;
	private bool m_moving;

	private string ColorName
	{
		get
		{
			return IsBlue ? "Blue" : "Pink";
		}
	}

	/// <summary>
	/// isBlue is the head's own colour. The head then follows the boss's board colour changes.
	/// </summary>
	public void Initialize(AIBossCemetery bossAI, bool isBlue)
	{
		m_bossAI = bossAI;
		IsBlue = isBlue;
		m_bossAI.OnColorChange += OnSwitchColor;
	}

	public void SetDamage(int damage)
	{
		Damage = damage;
		Damager.Damage = damage;
	}

	/// <summary>
	/// The case the head lies on; it rolls on from there.
	/// </summary>
	public void SetCase(BoardCase boardCase)
	{
		m_case = boardCase;
	}

	public void SetColorVisual()
	{
		View.SetState("Idle" + ColorName);
	}

	/// <summary>
	/// Turns the damage on or off, and shows it the way BulletColor does.
	/// </summary>
	public void SetActive(bool active)
	{
		Damager.CanUpdate = active;
		View.SetState("Idle" + (active ? "Active" : "Disabled") + ColorName);
	}

	public void StartMoving()
	{
		m_moving = true;
		m_nextCase = GetNextCase();
	}

	private void OnSwitchColor(bool isBoardBlue)
	{
		bool active = IsBlue != isBoardBlue;
		SetActive(active);
		if (active && !m_moving)
		{
			StartMoving();
		}
	}

	private void Update()
	{
		if (!m_moving || m_nextCase == null)
		{
			return;
		}

		Vector3 direction = m_nextCase.transform.position - transform.position;
		float distance = direction.magnitude;
		float step = Speed * Time.deltaTime;
		if (step < distance)
		{
			transform.position += direction * (step / distance);
			return;
		}

		transform.position = m_nextCase.transform.position;
		m_previousCase = m_case;
		m_case = m_nextCase;
		m_nextCase = GetNextCase();
	}

	/// <summary>
	/// A random case next to the current one (no diagonals), other than the one just left unless
	/// it is the only way on.
	/// </summary>
	private BoardCase GetNextCase()
	{
		List<BoardCase> neighbours = new List<BoardCase>();
		GameBoard board = MainGameplay.Instance.Board;
		AddNeighbour(neighbours, board.GetCaseAt(m_case.X + 1, m_case.Y));
		AddNeighbour(neighbours, board.GetCaseAt(m_case.X - 1, m_case.Y));
		AddNeighbour(neighbours, board.GetCaseAt(m_case.X, m_case.Y + 1));
		AddNeighbour(neighbours, board.GetCaseAt(m_case.X, m_case.Y - 1));

		if (neighbours.Count == 0)
		{
			return m_previousCase;
		}
		return neighbours[Random.Range(0, neighbours.Count)];
	}

	private void AddNeighbour(List<BoardCase> neighbours, BoardCase boardCase)
	{
		if (boardCase != null && boardCase != m_previousCase)
		{
			neighbours.Add(boardCase);
		}
	}

	private void OnDestroy()
	{
		if (m_bossAI != null)
		{
			m_bossAI.OnColorChange -= OnSwitchColor;
		}
	}
}
