/*
 * Static queries over MainGameplay's player hero groups and board cases, plus helpers that show a
 * one-button message and grant gold with on-board feedback. Most queries walk
 * MainGameplay.Instance.PlayerGroups, so they need a live gameplay scene. GetNumberClassesAlive is
 * an instance method, while the rest are static.
 */
using System.Collections.Generic;
using Endless;
using UnityEngine;

public class GameplayTools
{
	/// <summary>
	/// Counts groups whose UnitsCount is above zero. It is an instance method, so callers need a
	/// GameplayTools object.
	/// </summary>
	public int GetNumberClassesAlive()
	{
		int result = 0;
		foreach (HeroGroupView current in MainGameplay.Instance.PlayerGroups)
		{
			if (current.UnitsCount > 0)
			{
				result++;
			}
		}
		return result;
	}

	public static Vector3 GetPositionInBoard(int index)
	{
		// An index outside Board.Cases throws, because nothing here checks bounds.
		return MainGameplay.Instance.Board.Cases[index].transform.position;
	}

	public static BoardCase GetCaseByIndex(int index)
	{
		return MainGameplay.Instance.Board.Cases[index];
	}

	public static bool HasClass(HeroClass heroClass)
	{
		// Returns true at the first group of that class, even if the group has no units left.
		foreach (HeroGroupView current in MainGameplay.Instance.PlayerGroups)
		{
			if (current.ClassType == heroClass)
			{
				return true;
			}
		}
		return false;
	}

	public static int GetRealGroupCount()
	{
		int count = 0;
		foreach (HeroGroupView current in MainGameplay.Instance.PlayerGroups)
		{
			// Leaves out invocation groups and groups whose GetRealUnitsCount is zero.
			if (!current.IsInvocation && current.GetRealUnitsCount() > 0)
			{
				count++;
			}
		}
		return count;
	}

	public static int GetHeroCount(HeroClass heroClass)
	{
		HeroGroupView heroGroupView = MainGameplay.Instance.GetGroup(heroClass);
		// A class with no group counts as zero heroes.
		if (heroGroupView == null)
		{
			return 0;
		}
		return heroGroupView.UnitsCount;
	}

	public static int GetHighestHeroCount()
	{
		// Starts at zero, so with no groups the result is 0.
		int highest = 0;
		foreach (HeroGroupView current in MainGameplay.Instance.PlayerGroups)
		{
			if (highest < current.UnitsCount)
			{
				highest = current.UnitsCount;
			}
		}
		return highest;
	}

	public static int GetAllGroupHeroesCount()
	{
		int total = 0;
		foreach (HeroGroupView current in MainGameplay.Instance.PlayerGroups)
		{
			total += current.UnitsCount;
		}
		return total;
	}

	/// <summary>
	/// Builds a one-choice event in code. Its single choice uses the EVENT_0_CHOICE_2 text and a
	/// Continue consequence. Each call instantiates a new CanvasEvent and returns it to the caller.
	/// </summary>
	public static CanvasEvent DisplayMessageOK(string message, GameEventIcon eventIcon = GameEventIcon.HolySword)
	{
		SimpleGameEventInformation simpleGameEventInformation = new SimpleGameEventInformation();
		simpleGameEventInformation.ID = -1;
		simpleGameEventInformation.Text = message;
		simpleGameEventInformation.EventIcon = eventIcon;
		SimpleQuestChoice simpleQuestChoice = new SimpleQuestChoice();
		simpleQuestChoice.Text = TranslationBase.Instance.GetTranslationFor("EVENT_0_CHOICE_2", new string[0]);
		SimpleQuestConsequence simpleQuestConsequence = new SimpleQuestConsequence();
		simpleQuestConsequence.ConsequenceType = GameEventConsequenceType.Continue;
		simpleQuestChoice.Consequences = new List<SimpleQuestConsequence>();
		simpleQuestChoice.Consequences.Add(simpleQuestConsequence);
		simpleGameEventInformation.Choices = new List<SimpleQuestChoice>();
		simpleGameEventInformation.Choices.Add(simpleQuestChoice);
		GameObject gameObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasEvent);
		CanvasEvent componentInChildren = gameObject.GetComponentInChildren<CanvasEvent>();
		componentInChildren.Initialize(simpleGameEventInformation, null);
		return componentInChildren;
	}

	public static GameObject AddGold(HeroGroupView group, int amount)
	{
		// The multiplier is applied first and the result truncated toward zero: 15 gold at 1.5
		// gives 22.
		amount = (int)(MainGameplay.Instance.GoldMultiplier * (float)amount);
		// Gold is added even when group is null; the group only decides whether feedback appears.
		PlayerGameplay.Instance.AddGold(amount, true);
		if (group != null)
		{
			BoardCase @case = group.GetCase();
			if (@case != null)
			{
				MainGameplayUI.Instance.AddTextFeedback(@case.transform.position, "+" + amount, Color.yellow, Vector3.one, true, 0.15f);
			}
			// The coin effect is spawned only when the group is on a board case.
			if (@case == null)
			{
				return null;
			}
			// The returned BoostMoney effect is placed at the group's case.
			GameObject result = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BoostMoney);
			result.transform.position = @case.transform.position;
			return result;
		}
		return null;
	}

	public static HeroGroupView GetMoreDamagedGroup()
	{
		// Starting at int.MinValue lets the first group win even with zero damage. With no groups
		// the result is null. Ties keep the earlier group.
		int maxDamage = -2147483648;
		HeroGroupView result = null;
		foreach (HeroGroupView current in MainGameplay.Instance.PlayerGroups)
		{
			int damage = 0;
			foreach (HeroView current2 in current.Units)
			{
				// Damage is LifeMax minus Life, each cast to int and summed over the group. Units
				// at 10/7 and 8/8 give 3.
				damage += (int)current2.LifeMax - (int)current2.Life;
			}
			if (damage > maxDamage)
			{
				maxDamage = damage;
				result = current;
			}
		}
		return result;
	}
}
