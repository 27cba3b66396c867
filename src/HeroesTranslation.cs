/*
 * Builds translation keys from a hero class, and for leader spells from a capacity type, then
 * resolves them through TranslationBase. The class name is upper-cased into CLASS_<CLASS>_...
 * keys. A leader spell's rank comes from the Leader* word its enum name contains, and common
 * leader spells are numbered by their offset from LeaderCommon0.
 */
using System;
using UnityEngine;

public static class HeroesTranslation
{
	public static string GetClassName(HeroClass heroClass)
	{
		return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_{0}_NAME", heroClass.ToString().ToUpper()), new string[0]);
	}

	public static string GetSpellDesc(HeroClass heroClass)
	{
		return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_{0}_SPELL_DESC", heroClass.ToString().ToUpper()), new string[0]);
	}

	public static string GetSpellName(HeroClass heroClass)
	{
		return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_{0}_SPELL_NAME", heroClass.ToString().ToUpper()), new string[0]);
	}

	public static string GetLeaderBaseCapacityDesc(HeroClass heroClass)
	{
		return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_{0}_LEADER_BASE_CAPACITY_DESC", heroClass.ToString().ToUpper()), new string[0]);
	}

	public static string GetLeaderBaseCapacityName(HeroClass heroClass)
	{
		return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_{0}_LEADER_BASE_CAPACITY_NAME  ", heroClass.ToString().ToUpper()), new string[0]);
	}

	/// <summary>
	/// The enum name is checked for First, Second, Third, Fourth and then Common. A name containing
	/// LeaderSecond, with Bard, gives the key CLASS_BARD_RARE2_SPELL_DESC.
	/// </summary>
	public static string GetLeaderSpellDesc(HeroClass heroClass, CapacityType capacity)
	{
		string text = capacity.ToString();
		int rank = 0;
		if (text.Contains("LeaderFirst"))
		{
			rank = 1;
		}
		else if (text.Contains("LeaderSecond"))
		{
			rank = 2;
		}
		else if (text.Contains("LeaderThird"))
		{
			rank = 3;
		}
		else if (text.Contains("LeaderFourth"))
		{
			rank = 4;
		}
		else if (text.Contains("LeaderCommon"))
		{
			return HeroesTranslation.GetCommonSpellDesc(capacity);
		}
		if (rank != 0)
		{
			return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_{0}_RARE{1}_SPELL_DESC", heroClass.ToString().ToUpper(), rank.ToString()), new string[0]);
		}
		// A name with none of those words logs an error and returns null rather than a key.
		Debug.LogError("No leader spell containing this index");
		return null;
	}

	/// <summary>
	/// Uses the same rank lookup as GetLeaderSpellDesc, ending in a _SPELL_NAME key.
	/// </summary>
	public static string GetLeaderSpellName(HeroClass heroClass, CapacityType capacity)
	{
		string text = capacity.ToString();
		int rank = 0;
		if (text.Contains("LeaderFirst"))
		{
			rank = 1;
		}
		else if (text.Contains("LeaderSecond"))
		{
			rank = 2;
		}
		else if (text.Contains("LeaderThird"))
		{
			rank = 3;
		}
		else if (text.Contains("LeaderFourth"))
		{
			rank = 4;
		}
		else if (text.Contains("LeaderCommon"))
		{
			return HeroesTranslation.GetCommonSpellName(capacity);
		}
		if (rank != 0)
		{
			return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_{0}_RARE{1}_SPELL_NAME", heroClass.ToString().ToUpper(), rank.ToString()), new string[0]);
		}
		Debug.LogError("No leader spell containing this index");
		return null;
	}

	private static string GetCommonSpellName(CapacityType capacity)
	{
		// The index is the enum distance from LeaderCommon0: LeaderCommon0 gives
		// CLASS_COMMON0_SPELL_NAME, and a value n steps after it gives COMMON{n}.
		int index = capacity - CapacityType.LeaderCommon0;
		return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_COMMON{0}_SPELL_NAME", index.ToString()), new string[0]);
	}

	private static string GetCommonSpellDesc(CapacityType capacity)
	{
		// Uses the same offset numbering as GetCommonSpellName.
		int index = capacity - CapacityType.LeaderCommon0;
		return TranslationBase.Instance.GetTranslationFor(string.Format("CLASS_COMMON{0}_SPELL_DESC", index.ToString()), new string[0]);
	}
}
