/*
 * Builds a grid of tiles from a prefab, then precomputes two lists of points for a 3 by 3 layout.
 * One list holds midpoints between neighbouring tiles; the other holds points centred on four
 * tiles or just outside the edge. The remaining methods query the built Cases list: they find
 * tiles by position, coordinates or distance, or pick tiles at random through layered filters on
 * group, item, reservation, blocking and danger, falling back when a filter leaves nothing.
 * Initialize must run before any query, since all of them read Cases or the point lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameBoard : MonoBehaviour
{

	[HideInInspector] public List<BoardCase> Cases;
	public int BoardCountX = 3;
	public int BoardCountY = 3;
	/// <summary>
	/// Spacing between tile centres in local units, used for both axes.
	/// </summary>
	private float SizeX = 0.26f;

	public Vector2 StartOffset;

	protected List<Vector3> m_interCasePositions = new List<Vector3>();
	protected List<Vector3> m_4CasePositions = new List<Vector3>();


	public Vector3 GetInterCase(int index)
	{
		return m_interCasePositions[index];
	}

	public Vector3 Get4CasePoint(int index)
	{
		return m_4CasePositions[index];
	}

	/// <summary>
	/// True for the six midpoints between tiles with the same X whose Y differs by one (indexes 2,
	/// 3, 4, 7, 8, 9); the other midpoints join tiles that differ in X.
	/// </summary>
	public bool IsHorizontalInterCase(int index)
	{
		return (index == 2 || index == 3 || index == 4 || index == 7 || index == 8 || index == 9);
	}

	public void Initialize()
	{
		var prefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.BoardCase);

		float countX = BoardCountX;
		float countY = BoardCountY;

		for (int i = 0; i < countX; i++)
		{
			for (int j = 0; j < countY; j++)
			{
				var instance = Instantiate(prefab, transform);
				var script = instance.GetComponent<BoardCase>();
				script.X = i;
				script.Y = j;
				// Tile (i, j) sits at StartOffset plus (i, j) times SizeX; for example, (1, 2) is
				// StartOffset + (0.26, 0.52).
				instance.transform.localPosition = new Vector3(StartOffset.x + i * SizeX, StartOffset.y + j * SizeX);
			}
		}

		// Cases follows creation order, with X outer and Y inner, so on a 3 by 3 board the index
		// is X * 3 + Y and Cases[5] is (1, 2). The fixed indexes below need at least nine tiles
		// laid out this way.
		Cases = GetComponentsInChildren<BoardCase>().ToList();

		// Init inter case points list
		m_interCasePositions = new List<Vector3>();
		// Indexes 0, 1, 5, 6, 10 and 11 join tiles one step apart in X; the others join tiles one
		// step apart in Y.
		m_interCasePositions.Add((Cases[0].transform.position + Cases[3].transform.position) / 2);
		m_interCasePositions.Add((Cases[3].transform.position + Cases[6].transform.position) / 2);
		m_interCasePositions.Add((Cases[0].transform.position + Cases[1].transform.position) / 2);
		m_interCasePositions.Add((Cases[3].transform.position + Cases[4].transform.position) / 2);
		m_interCasePositions.Add((Cases[6].transform.position + Cases[7].transform.position) / 2);
		m_interCasePositions.Add((Cases[1].transform.position + Cases[4].transform.position) / 2);
		m_interCasePositions.Add((Cases[4].transform.position + Cases[7].transform.position) / 2);
		m_interCasePositions.Add((Cases[1].transform.position + Cases[2].transform.position) / 2);
		m_interCasePositions.Add((Cases[4].transform.position + Cases[5].transform.position) / 2);
		m_interCasePositions.Add((Cases[7].transform.position + Cases[8].transform.position) / 2);
		m_interCasePositions.Add((Cases[2].transform.position + Cases[5].transform.position) / 2);
		m_interCasePositions.Add((Cases[5].transform.position + Cases[8].transform.position) / 2);

		// Init 4 case points list
		m_4CasePositions = new List<Vector3>();
		// Indexes 0 to 3 are the centres of the four 2 by 2 blocks and match Get4CaseByPoint.
		// Indexes 4 to 15 lie half a grid step beyond an edge tile: index 4 is Cases[0] plus half
		// of (Cases[0] - Cases[4]), which is half a step back in both X and Y from tile (0, 0).
		m_4CasePositions.Add((Cases[0].transform.position + Cases[1].transform.position + Cases[3].transform.position + Cases[4].transform.position) / 4);
		m_4CasePositions.Add((Cases[3].transform.position + Cases[4].transform.position + Cases[6].transform.position + Cases[7].transform.position) / 4);
		m_4CasePositions.Add((Cases[4].transform.position + Cases[5].transform.position + Cases[7].transform.position + Cases[8].transform.position) / 4);
		m_4CasePositions.Add((Cases[1].transform.position + Cases[2].transform.position + Cases[4].transform.position + Cases[5].transform.position) / 4);
		m_4CasePositions.Add(Cases[0].transform.position + (Cases[0].transform.position - Cases[4].transform.position) / 2);
		// Cases[3] - Cases[1] is one step in X and minus one in Y, so these points sit half a step
		// toward +X and -Y from their tile.
		m_4CasePositions.Add(Cases[0].transform.position + (Cases[3].transform.position - Cases[1].transform.position) / 2);
		m_4CasePositions.Add(Cases[3].transform.position + (Cases[3].transform.position - Cases[1].transform.position) / 2);
		m_4CasePositions.Add(Cases[6].transform.position + (Cases[3].transform.position - Cases[1].transform.position) / 2);
		m_4CasePositions.Add(Cases[7].transform.position + (Cases[3].transform.position - Cases[1].transform.position) / 2);
		m_4CasePositions.Add(Cases[8].transform.position + (Cases[3].transform.position - Cases[1].transform.position) / 2);
		m_4CasePositions.Add(Cases[8].transform.position + (Cases[4].transform.position - Cases[0].transform.position) / 2);
		m_4CasePositions.Add(Cases[5].transform.position + (Cases[4].transform.position - Cases[0].transform.position) / 2);
		m_4CasePositions.Add(Cases[2].transform.position + (Cases[4].transform.position - Cases[0].transform.position) / 2);
		m_4CasePositions.Add(Cases[2].transform.position + (Cases[2].transform.position - Cases[4].transform.position) / 2);
		m_4CasePositions.Add(Cases[1].transform.position + (Cases[2].transform.position - Cases[4].transform.position) / 2);
		m_4CasePositions.Add(Cases[0].transform.position + (Cases[2].transform.position - Cases[4].transform.position) / 2);
	}

	/// <summary>
	/// Exits the running event, then removes every tile's item; tile effects, shields and boosts
	/// stay. The Destroy call is needed because SetItem(null) only drops the reference.
	/// </summary>
	public void CleanBoard()
	{

		if (MainGameplay.Instance.CurrentEvent != null)
		{
			MainGameplay.Instance.CurrentEvent.Exit();
		}

		foreach (var boardCase in Cases)
		{
			// Clean items of case
			if (boardCase.CurrentItemOnTile != null)
			{
				Destroy(boardCase.CurrentItemOnTile.gameObject);
				boardCase.SetItem(null);
			}
		}
	}

	/// <summary>
	/// Returns the first tile whose collider bounds contain the position, not the closest one, and
	/// null when the point lies outside every tile.
	/// </summary>
	public BoardCase GetNearestCase(Vector3 position)
	{
		foreach (var boardCase in Cases)
		{
			if (boardCase.Collider.bounds.Contains(position))
			{
				return boardCase;
			}
		}
		return null;
	}

	/// <summary>
	/// Only tiles that hold a group are candidates. Distances are compared squared, so the default
	/// limit 1.5 becomes 2.25, and the result is null when no group stands within the limit.
	/// </summary>
	public BoardCase GetNearestCaseOutWithGroup(Vector3 position, float distanceMax = 1.5f)
	{
		float distanceMin = float.MaxValue;
		BoardCase nearestCase = null;

		foreach (var boardCase in Cases)
		{
			if (boardCase.CurrentGroup == null)
			{
				continue;
			}

			var distance = (position - boardCase.transform.position).sqrMagnitude;
			if (distance > distanceMax * distanceMax)
			{
				continue;
			}

			if (distance < distanceMin)
			{
				nearestCase = boardCase;
				distanceMin = distance;
			}
		}
		return nearestCase;
	}

	/// <summary>
	/// The tile whose centre is farthest from the position.
	/// </summary>
	public BoardCase GetFarrestCase(Vector3 position)
	{
		// Starting below zero makes the first tile always win, so the result is null only for an
		// empty board; on ties the earlier tile is kept.
		float distanceMax = -1f;
		BoardCase farrestCase = null;

		foreach (var boardCase in Cases)
		{
			var distance = (position - boardCase.transform.position).sqrMagnitude;
			if (distance > distanceMax)
			{
				farrestCase = boardCase;
				distanceMax = distance;
			}
		}
		return farrestCase;
	}

	/// <summary>
	/// Centre of the middle tile of the left column (X == 0).
	/// </summary>
	public Vector3 LeftPosition
	{
		// Integer division: a BoardCountY of 3 gives row 1.
		get { return GetCaseAt(0, BoardCountY / 2).transform.position; }
	}

	/// <summary>
	/// A free tile has no group and no item and is neither reserved nor blocked. One is picked at
	/// random by scaling Random.value by the candidate count and truncating; the result is null
	/// when none qualify.
	/// </summary>
	public BoardCase GetFreeCase()
	{
		var finalCase = new List<int>();

		// We try to find free case
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentGroup == null && boardCase.CurrentItemOnTile == null && !boardCase.Reserved && !boardCase.Blocked)
			{
				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}

		return null;
	}

	/// <summary>
	/// Relaxes the filter in tiers: free tiles first, then tiles that may hold an item, then any
	/// tile without a group. A later loop runs only when the list is still empty, so tiers never
	/// mix.
	/// </summary>
	public BoardCase GetFreeCaseNoNull()
	{
		var finalCase = new List<int>();

		// We try to find free case without item
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentGroup == null && boardCase.CurrentItemOnTile == null && !boardCase.Reserved && !boardCase.Blocked)
			{
				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}

		// We try to find free case
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentGroup == null && !boardCase.Reserved && !boardCase.Blocked)
			{
				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}

		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentGroup == null)
			{
				finalCase.Add(i);
			}
		}

		return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
	}

	/// <summary>
	/// Searches only the row Y == 2 and skips tiles whose effect is dangerous; the second pass also
	/// accepts tiles that hold items.
	/// </summary>
	public BoardCase GetFreeCaseFirstLine()
	{
		var finalCase = new List<int>();

		// We try to find free case without dangerous case
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentGroup == null && boardCase.CurrentItemOnTile == null && !boardCase.Reserved && !boardCase.Blocked && boardCase.Y == 2)
			{
				if (boardCase.CurrentEffectOnTile != null && boardCase.CurrentEffectOnTile.IsDangerous)
				{
					continue;
				}

				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}

		// We try to find free case without dangerous case
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentGroup == null && !boardCase.Reserved && !boardCase.Blocked && boardCase.Y == 2)
			{
				if (boardCase.CurrentEffectOnTile != null && boardCase.CurrentEffectOnTile.IsDangerous)
				{
					continue;
				}

				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}


		// Falls back to any free tile on the board, where dangerous effects are no longer
		// excluded.
		return GetFreeCase();
	}

	/// <summary>
	/// Uses the same filter as GetFreeCase, limited to row Y == 0, with no fallback.
	/// </summary>
	public BoardCase GetFreeCaseLastLine()
	{
		var finalCase = new List<int>();

		// We try to find free case
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentGroup == null && boardCase.CurrentItemOnTile == null && !boardCase.Reserved && !boardCase.Blocked && boardCase.Y == 0)
			{
				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}

		return null;
	}

	/// <summary>
	/// Only the item matters here; groups, reservation and blocking are ignored.
	/// </summary>
	public BoardCase GetNoItemCase()
	{
		var finalCase = new List<int>();

		// We try to find a case without item
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentItemOnTile == null)
			{
				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}

		return null;
	}

	public BoardCase GetNoItemCaseFirstLine()
	{
		var finalCase = new List<int>();

		// We try to find a case without item
		for (int i = 0; i < Cases.Count; i++)
		{
			var boardCase = Cases[i];
			if (boardCase.CurrentItemOnTile == null && boardCase.Y == 2)
			{
				finalCase.Add(i);
			}
		}

		if (finalCase.Count > 0)
		{
			return Cases[finalCase[(int)(Random.value * finalCase.Count)]];
		}

		return null;
	}

	/// <summary>
	/// Linear scan; returns null when no tile has these coordinates.
	/// </summary>
	public BoardCase GetCaseAt(int i, int j)
	{
		foreach (var boardCase in Cases)
		{
			if ((boardCase.X == i && boardCase.Y == j))
			{
				return boardCase;
			}
		}
		return null;
	}

	/// <summary>
	/// Goes through GetCaseAt, so the list is scanned twice.
	/// </summary>
	public int GetCaseIndex(int x, int y)
	{
		return Cases.IndexOf(GetCaseAt(x, y));
	}

	public int GetCaseIndex(BoardCase boardCase)
	{
		return Cases.IndexOf(boardCase);
	}

	/// <summary>
	/// Returns local coordinates under the board, using the same formula as Initialize, not the
	/// tile's world position.
	/// </summary>
	public Vector3 GetPositionAt(int i,int j)
	{
		return new Vector3(StartOffset.x + i * SizeX, StartOffset.y + j * SizeX);
	}

	/// <summary>
	/// Walks the board edge over twelve indexes: 0-2 along Y = 0, 3-5 up X = 2, 6-8 back along Y =
	/// 2, and 9-11 down X = 0. Each corner tile answers to two indexes (2 and 3, 5 and 6, 8 and 9,
	/// 11 and 0). It queries MainGameplay's board rather than this instance, and any other index
	/// logs an error and returns null.
	/// </summary>
	public BoardCase GetCaseAroundFromIndex(int positionIndex)
	{
		if (positionIndex == 0)
		{
			return MainGameplay.Instance.Board.GetCaseAt(0,0);
		}
		else if (positionIndex == 1)
		{
			return MainGameplay.Instance.Board.GetCaseAt(1, 0);
		}
		 else if (positionIndex == 2)
		{
			return MainGameplay.Instance.Board.GetCaseAt(2, 0);
		}
		else if (positionIndex == 3)
		{
			return MainGameplay.Instance.Board.GetCaseAt(2, 0);
		}
		else if (positionIndex == 4)
		{
				return MainGameplay.Instance.Board.GetCaseAt(2,1);
		}
		else if (positionIndex == 5)
		{
			return MainGameplay.Instance.Board.GetCaseAt(2,2);
		}
		else if (positionIndex == 6)
		{
			return MainGameplay.Instance.Board.GetCaseAt(2,2);
		}
		else if (positionIndex == 7)
		{
			return MainGameplay.Instance.Board.GetCaseAt(1,2);
		}
		else if (positionIndex == 8)
		{
			return MainGameplay.Instance.Board.GetCaseAt(0,2);
		}
		else if (positionIndex == 9)
		{
			return MainGameplay.Instance.Board.GetCaseAt(0,2);
		}
		else if (positionIndex == 10)
		{
			return MainGameplay.Instance.Board.GetCaseAt(0,1);
		}
		else if (positionIndex == 11)
		{
			return MainGameplay.Instance.Board.GetCaseAt(0,0);
		}
		Debug.LogError("There s no boardcase with this index " + positionIndex);
		return null;
	}

	/// <summary>
	/// For indexes 0 to 3 only, fills the first four slots with the 2 by 2 block centred on
	/// Get4CasePoint(index). The array needs at least four slots, and any other index logs an error
	/// and leaves the array unchanged.
	/// </summary>
	public void Get4CaseByPoint(ref BoardCase[] cases, int index)
	{
		if(index == 0)
		{
			cases[0] = Cases[0];
			cases[1] = Cases[1];
			cases[2] = Cases[3];
			cases[3] = Cases[4];
		}
		else if(index == 1)
		{
			cases[0] = Cases[3];
			cases[1] = Cases[4];
			cases[2] = Cases[6];
			cases[3] = Cases[7];
		}
		else if(index == 2)
		{
			cases[0] = Cases[4];
			cases[1] = Cases[5];
			cases[2] = Cases[7];
			cases[3] = Cases[8];
		}
		else if(index == 3)
		{
			cases[0] = Cases[1];
			cases[1] = Cases[2];
			cases[2] = Cases[4];
			cases[3] = Cases[5];
		}
		else
		{
			Debug.LogError("There s no center of 4 boardcases with this index " + index);
		}
	}
} 
