using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board searches that start from a given case.
/// </summary>
public static class BoardCaseHelper
{
	/// <summary>
	/// Finds, among the groups standing on a case, the one whose case is nearest to from. Returns
	/// false, with index -1, when none of them is on the board.
	/// </summary>
	public static bool GetClosest(BoardCase from, List<HeroGroupView> heroes, out int index)
	{
		index = -1;
		float distanceMin = float.MaxValue;

		for (int i = 0; i < heroes.Count; i++)
		{
			BoardCase heroCase = heroes[i].GetCase();
			if (heroCase == null)
			{
				continue;
			}

			float distance = (heroCase.transform.position - from.transform.position).sqrMagnitude;
			if (distance < distanceMin)
			{
				distanceMin = distance;
				index = i;
			}
		}

		return index != -1;
	}
}
