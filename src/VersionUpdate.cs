/*
 * Runs one-time save-data migrations for players coming from older builds. Initialize records the
 * previous and current numeric versions, then CheckChangement starts a coroutine on the main menu
 * scene that walks through the migration steps in a fixed order. Each step either runs its
 * migration, which ends by calling NextCheck, or skips it by calling NextCheck directly. NextCheck
 * sets the shared m_next flag, which the coroutine polls once per frame before moving on. Steps
 * compare the stored old version against fixed thresholds to rebuild leaders, unlock a mode or
 * recount crowns, saving after changes; at the end the old version takes the current value and a
 * global save runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VersionUpdate
{
	/// <summary>
	/// Created on first read of Instance; the setter can replace or clear it.
	/// </summary>
	private static VersionUpdate s_instance;

	//	Internal
	private bool m_next;
	private bool m_initialized;
	private int m_currentVersion;
	private int m_oldVersion;

	public VersionUpdate(){}

	public static VersionUpdate Instance
	{
		get
		{
			if( s_instance == null )
			{
				s_instance = new VersionUpdate();
			}
			return s_instance;
		}
		set { s_instance = value; }
	}

	public int CurrentVersion
	{
		get
		{
			// A value of zero or less means the version has not been read yet, so the first access
			// parses Application.version, e.g. "1.0.4" becomes 104.
			if( m_currentVersion <= 0 )
			{
				m_currentVersion = ConvertVersionToInt( Application.version );
			}
			return m_currentVersion;
		}
	}

	/// <summary>
	/// Only the first call has any effect, and later calls leave both stored versions untouched.
	/// UpdateRoutine refuses to run until this has been called.
	/// </summary>
	public void Initialize( int previousVersion )
	{
		if( m_initialized )
		{
			return;
		}

		m_currentVersion = ConvertVersionToInt( Application.version );
		m_oldVersion = previousVersion;

		m_initialized = true;
	}

	public void CheckChangement()
	{
		// Without a main menu scene there is nothing to host the coroutine, so no migration runs.
		if( MainMenuScene.Instance != null )
		{
			MainMenuScene.Instance.StartCoroutine( UpdateRoutine() );
		}
	}

	private IEnumerator UpdateRoutine()
	{
		if( !m_initialized )
		{
			Debug.Log( "The script is not Initialized" );
			yield break;
		}

		//	FIRST UPDATE
		m_next = false;
		if( m_oldVersion < 20 )
		{
			if( PlayerGameplay.Instance.LeadersUnlocked.Count != 0 )
			{
				// With leaders present, the reroll runs only once the confirmation panel invokes
				// RerollLeaderList, which then calls NextCheck; until that happens the wait loop
				// below keeps the routine paused.
				MainMenuScene.ShowConfirmationPanel( "LEADER_REROLL", false, RerollLeaderList, null );
			}
			else
			{
				NextCheck();
			}
		}
		else
		{
			NextCheck();
		}
		// Polls once per frame until the current step has called NextCheck.
		while( !m_next )
		{
			yield return new WaitForEndOfFrame();
		}

		
		//	SECOND UPDATE
		m_next = false;
		if( m_oldVersion < 26 )
		{
			if( PlayerGameplay.Instance.LeadersUnlocked.Count > 0 )
			{
				RerollLeaderUnique();
			}
			else
			{
				NextCheck();
			}
		}
		else
		{
			NextCheck();
		}
		while( !m_next )
		{
			yield return new WaitForEndOfFrame();
		}


		//	THIRD UPDATE
		if( m_oldVersion < 100 )
		{
			CheckClassicModes();
		}
		else
		{
			NextCheck();
		}
		while( !m_next )
		{
			yield return new WaitForEndOfFrame();
		}


		//	FOURTH UPDATE
		m_next = false;
		if( m_oldVersion < 104 )
		{
			ValidateCrownIntegrity();
		}
		else
		{
			NextCheck();
		}
		while( !m_next )
		{
			yield return new WaitForEndOfFrame();
		}


		//	RESET
		m_next = false;
		// Later threshold checks in this session then compare against the current version.
		m_oldVersion = m_currentVersion;
		if( SaveManager.Instance != null )
		{
			SaveManager.Instance.SaveGlobal();
		}
	}

	private void NextCheck()
	{
		m_next = true;
	}


	//	VERSION 20
	protected void RerollLeaderList()
	{
		// Copied first because the live list is cleared and refilled below.
		List<LeaderInstance> previousLeaders = new List<LeaderInstance>( PlayerGameplay.Instance.LeadersUnlocked );
		PlayerGameplay.Instance.LeadersUnlocked.Clear();

		LeadersGenerator generator = new LeadersGenerator();

		foreach( var prevLeader in previousLeaders )
		{
			// Rarity comes from the leader's name through GetLeaderRarity, not from the stored
			// instance.
			LeaderData data = LeaderInformations.Instance.GetLeaderFromClassRarity( prevLeader.HeroClass, GetLeaderRarity( prevLeader.Name ) );
			LeaderInstance leader = generator.GenerateLeader( data );
			// Replays one level-up for each level above 1, e.g. a level 4 leader gets three
			// GiveLevelLeader calls on its fresh copy.
			for( int i = 1; i < prevLeader.Level; ++i )
			{
				//	generator will check itself if it should take the level without getting the xp
				leader.XP = prevLeader.XP;
				generator.GiveLevelLeader( leader );
			}

			PlayerGameplay.Instance.LeadersUnlocked.Add( leader );
		}

		if( SaveManager.Instance != null )
		{
			SaveManager.Instance.SaveGlobal();
		}

		NextCheck();
	}

	private LeaderRarity GetLeaderRarity( string name )
	{
		// Any name not listed below, including unknown ones, falls to Rarity3; matching is exact
		// and case-sensitive.
		LeaderRarity rarity = LeaderRarity.Rarity3;
		switch( name )
		{
			case "Granpapa":
			case "Olaf":
			case "Orphée":
			case "Norbert":
			case "Livda":
			case "Saru-Mana":
			case "Marco":
			case "Zach Aries":
			case "Satoshi":
			case "Gueth":
			case "Vlad":
			case "Sir Berge-Flan":
				rarity = LeaderRarity.Rarity1;
				break;
			case "Mirbolos":
			case "Erik":
			case "Limenius":
			case "Robert":
			case "Von Spas":
			case "Managast":
			case "Polo":
			case "Kim Ler":
			case "Gaemon":
			case "Ropar":
			case "Drake":
			case "Sir Otach":
				rarity = LeaderRarity.Rarity2;
				break;
		}
		return rarity;
	}
	//	END OF V20



	//	VERSION 25
	protected void RerollLeaderUnique()
	{
		// Groups leaders by LeaderType, and the types list keeps first-seen order so the rebuilt
		// list follows the original order.
		Dictionary<int, List<LeaderInstance>> groupByType = new Dictionary<int, List<LeaderInstance>>();
		List<int> types = new List<int>();
		foreach( var prevLeader in PlayerGameplay.Instance.LeadersUnlocked )
		{
			if( groupByType.ContainsKey( prevLeader.LeaderType ) )
			{
				groupByType[prevLeader.LeaderType].Add( prevLeader );
			}
			else
			{
				groupByType.Add( prevLeader.LeaderType, new List<LeaderInstance>() { prevLeader } );
			}

			if( !types.Contains( prevLeader.LeaderType ) )
			{
				types.Add( prevLeader.LeaderType );
			}
		}

		LeadersGenerator generator = new LeadersGenerator();
		PlayerGameplay.Instance.LeadersUnlocked.Clear();

		int xpToAdd = 0;
		foreach( var type in types )
		{
			LeaderData data = LeaderInformations.Instance.GetLeaderFromType( type );
			LeaderInstance leader = generator.GenerateLeader( data );
			if( groupByType[type].Count > 1 )
			{
				int choosenLeaderIndex = 0;
				// Starting below zero means a leader is picked even at 0 XP, and the strict
				// comparison keeps the first one on ties.
				int topXP = -1;
				for( int i = 0; i < groupByType[type].Count; ++i )
				{
					if( groupByType[type][i].XP > topXP )
					{
						topXP = groupByType[type][i].XP;
						choosenLeaderIndex = i;
					}
				}
				for( int i = 1; i < groupByType[type][choosenLeaderIndex].Level; ++i )
				{
					//	generator will check itself if it should take the level without getting the xp
					leader.XP = groupByType[type][choosenLeaderIndex].XP;
					generator.GiveLevelLeader( leader );
				}

				//	give XP for doublon
				for( int i = 0; i < groupByType[type].Count; ++i )
				{
					if( i == choosenLeaderIndex )
					{
						continue;
					}

					// Each dropped duplicate adds its own XP plus a flat bonus for its rarity to
					// the shared pool.
					xpToAdd += groupByType[type][i].XP;
					if( data.Rarity == LeaderRarity.Rarity1 )
					{
						xpToAdd += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenBronze;
					}
					else if( data.Rarity == LeaderRarity.Rarity2 )
					{
						xpToAdd += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenSilver;
					}
					else if( data.Rarity == LeaderRarity.Rarity3 )
					{
						xpToAdd += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenGold;
					}
				}
			}
			else
			{
				for( int i = 1; i < groupByType[type][0].Level; ++i )
				{
					//	generator will check itself if it should take the level without getting the xp
					leader.XP = groupByType[type][0].XP;
					generator.GiveLevelLeader( leader );
				}
			}

			PlayerGameplay.Instance.LeadersUnlocked.Add( leader );
		}

		if( xpToAdd != 0 )
		{
			//	dont count the skull
			int divider = PlayerGameplay.Instance.LeadersUnlocked.Count - 1;
			// A single leader would otherwise give a divider of zero.
			if( divider == 0 )
			{
				divider = 1;
			}
			// Integer division spreads the pool: 250 XP with 4 leaders gives a divider of 3 and 83
			// XP to each of all four, and the remainder is dropped.
			int xpPerLeader = xpToAdd / divider;
			foreach( var leader in PlayerGameplay.Instance.LeadersUnlocked )
			{
				AddXPLeader( leader, xpPerLeader );
			}
		}

		//	save data
		if( SaveManager.Instance != null )
		{
			SaveManager.Instance.SaveGlobal();
		}

		NextCheck();
	}
	public void AddXPLeader( LeaderInstance leader, int experience )
	{
		// Guards the XpLeaderPerLevel index below, so leaders at or past the table's length gain
		// no XP.
		if( leader.Level >= LeaderInformations.Instance.XpLeaderPerLevel.Length )
		{
			return;
		}

		leader.XP += experience;

		LeadersGenerator generator = new LeadersGenerator();

		int nextXP = LeaderInformations.Instance.XpLeaderPerLevel[leader.Level];
		// Level-ups stop at level 5. The recursive call with zero XP checks again against the
		// threshold for the leader's level after GiveLevelLeader, so one large gain can cross
		// several levels.
		if( leader.XP >= nextXP && leader.Level < 5 )
		{
			generator.GiveLevelLeader( leader );
			AddXPLeader( leader, 0 );
		}
	}
	//	END OF V25



	//	VERSION 99
	private void CheckClassicModes()
	{
		// Players who had classic mode also get hardcore mode, and the step advances either way.
		if( PlayerGameplay.Instance.ClassicModeUnlocked )
		{
			PlayerGameplay.Instance.HardcoreModeUnlocked = true;

			if( SaveManager.Instance != null )
			{
				SaveManager.Instance.SaveGlobal();
			}
		}
		NextCheck();
	}



	//	VERSION 102
	private void ValidateCrownIntegrity()
	{
		int crownCount = PlayerGameplay.Instance.Crowns;

		int computedCount = 0;
		// One crown is counted for each achievement with CompletionState 2 or higher across
		// non-daily adventures; e.g. 3 and 1 such achievements over two adventures give 4.
		foreach( var adventure in AdventureManager.Instance.AdventuresAvailable )
		{
			if( adventure.DailyChallenge )
			{
				continue;
			}

			var state = AchievementsManager.Instance.GetAdventureState( adventure.LevelIndex, true );
			foreach( var achievement in state.Achievements )
			{
				if( achievement.CompletionState >= 2 )
				{
					++computedCount;
				}
			}
		}

		// The stored count is rewritten only when it differs from the recount.
		if( crownCount != computedCount )
		{
			PlayerGameplay.Instance.SetCrowns( computedCount );
		}

		NextCheck();
	}


	//***************
	//	HELPERS
	//***************

	private int ConvertVersionToInt( string versionString )
	{
		// Dots are dropped and the digits are read as one number, so "2.1.3" gives 213; any other
		// non-digit character makes int.Parse throw.
		versionString = versionString.Replace( ".", String.Empty );
		return int.Parse( versionString );
	}
}
