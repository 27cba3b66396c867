/*
 * Sends gameplay telemetry through Unity Analytics from one static, stateless class. Level start,
 * complete, fail and quit use the standard AnalyticsEvent calls, keyed by the current adventure's
 * level index. Achievements and ads also use AnalyticsEvent. Modes, chapters, fights, story
 * events, items, fountains, leaders and rating prompts go out as CustomEvent with a dictionary of
 * named parameters. Each method builds its payload, sends it, then hands a short text to Log. No
 * method depends on another having been called first.
 */
using System.Collections.Generic;
using Assets.Scripts.GameEvent;
using UnityEngine;
using UnityEngine.Analytics;
using Analytics = UnityEngine.Analytics.Analytics;

public class AnalyticsTool
{
    #region Achievement

    /// <summary>
    /// Sends the standard level-start event for the current adventure's level index;
    /// GetAdventureIndex yields -1 when no adventure is active, so the event still fires with -1.
    /// </summary>
    public static void LevelStart()
    {
        int levelIndex = GetAdventureIndex();

        UnityEngine.Analytics.AnalyticsEvent.LevelStart(levelIndex);
    
        Log("LevelStart " + levelIndex);
    }

    public static void LevelComplete()
    {
        // Same index rule as LevelStart: -1 stands for "no current adventure".
        int levelIndex = GetAdventureIndex();

        AnalyticsEvent.LevelComplete(levelIndex);
    
        Log("LevelComplete " + levelIndex);
    }
    
    public static void LevelFail()
    {
        int levelIndex = GetAdventureIndex();

        AnalyticsEvent.LevelFail(levelIndex);
    
        Log("LevelFail " + levelIndex);
    }

    public static void LevelQuit()
    {
        int levelIndex = GetAdventureIndex();
        
        AnalyticsEvent.LevelQuit(levelIndex);

        Log("LevelQuit " + levelIndex);
    }

    /// <summary>
    /// Custom event "StartMode" with a single "modeName" parameter, sent as given.
    /// </summary>
    public static void StartMode(string modeName)
    {
        Analytics.CustomEvent(
            "StartMode",
            new Dictionary<string, object>
            {
                { "modeName", modeName },
            }
        );
        
        Log("StartMode " + modeName);
    }
    
    /// <summary>
    /// Builds the achievement id from the level index and the achievement number. With LevelIndex 7
    /// and achievement 2 the id is "007_2". Without a current adventure the prefix stays "NONE_",
    /// so achievement 2 becomes "NONE__2", because the prefix already ends in an underscore.
    /// </summary>
    public static void AchievementUnlocked(int achievementIndex)
    {            
        string eventName = "NONE_";

        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            // The "000" format pads to at least three digits: 7 gives "007", while 1234 stays
            // "1234".
            eventName = AdventureManager.Instance.CurrentAdventure.LevelIndex.ToString("000");
        }

        eventName = eventName + "_" + achievementIndex;

        AnalyticsEvent.AchievementUnlocked(eventName);
            
        Log("AchievementUnlocked " + eventName);
    }

    public static void AdStart(string adReason)
    {
        // Reported as a rewarded ad with no network or placement id; the reason travels as the
        // single "AdReason" entry of the event data.
        AnalyticsEvent.AdStart(true, null, null, SendParameters("AdReason", adReason));
        
        Log("AdStart " + adReason);
    }

    public static void AdComplete(string adReason)
    {
        AnalyticsEvent.AdComplete(true, null, null, SendParameters("AdReason", adReason));
        
        Log("AdComplete " + adReason);
    }

    public static void AdSkip(string adReason)
    {
        AnalyticsEvent.AdSkip(true, null, null, SendParameters("AdReason", adReason));
        
        Log("AdSkip " + adReason);
    }
    #endregion

    #region Data

    /// <summary>
    /// Records the player's progress at the moment a chapter is unlocked with gems.
    /// UnlockChapterWithCrown sends the same fields except gemsSpent.
    /// </summary>
    public static void UnlockChapter(int chapterID, int gemsSpent, int crownsCount, int timePlayed, int gemsSinceInstall)
    {
        Analytics.CustomEvent(
            "UnlockChapter",
            new Dictionary<string, object>
            {
                { "chapterID", chapterID },
                { "gemsSpent", gemsSpent },
                { "crownsCount", crownsCount },
                { "timePlayed", timePlayed },
                { "gemsSinceInstall", gemsSinceInstall },
            }
        );
        
        Log("UnlockChapter " + chapterID);
    }
    
    public static void UnlockChapterWithCrown(int chapterID, int crownsCount, int timePlayed, int gemsSinceInstall)
    {
        Analytics.CustomEvent(
            "UnlockChapterWithCrown",
            new Dictionary<string, object>
            {
                { "chapterID", chapterID },
                { "crownsCount", crownsCount },
                { "timePlayed", timePlayed },
                { "gemsSinceInstall", gemsSinceInstall },
            }
        );
        
        Log("UnlockChapterWithCrown " + chapterID);
    }

    /// <summary>
    /// Custom event "UnlockClassic" carrying playtime, crowns, leader and gem counts, and the gem
    /// total since install.
    /// </summary>
    public static void UnlockClassic(int crownsCount, int timePlayed, int leaderCount, int gemCount, int gemsSinceInstall)
    {
        Analytics.CustomEvent(
            "UnlockClassic",
            new Dictionary<string, object>
            {
                { "timePlayed", timePlayed },
                { "crownsCount", crownsCount },
                { "leaderCount", leaderCount },
                { "gemCount", gemCount },
                { "gemsSinceInstall", gemsSinceInstall },
            }
        );
        
        Log("UnlockClassic " + timePlayed);
    }
    #endregion

    #region FIGHT

    /// <summary>
    /// StartFight and EndOfFight each send only the enemy id, under separate event names.
    /// </summary>
    public static void StartFight(int enemyID)
    {
        Analytics.CustomEvent(
            "StartFight",
            new Dictionary<string, object>
            {
                { "enemyID", enemyID },
            }
        );
        
        Log("StartFight " + enemyID);
    }

    public static void EndOfFight(int enemyID)
    {
        Analytics.CustomEvent(
            "EndOfFight",
            new Dictionary<string, object>
            {
                { "enemyID", enemyID },
            }
        );
        
        Log("EndOfFight " + enemyID);
    }

    /// <summary>
    /// Sends the three enemy ids, time left, progress counters and adventure position. The three
    /// hero classes and three leader ids are each packed into one "@"-joined string to keep the
    /// parameter count down; leaders 3, 0 and 12 become "3@0@12". Classes use the enum's ToString
    /// text.
    /// </summary>
    public static void LoseFight(int enemyID1, int enemyID2, int enemyID3,
        int timeleftSec, int hpLeft1, int hpLeft2, int hpLeft3, int crownsCount, int timePlayed, int adventureID, int nodeDepth, HeroClass class1, HeroClass class2, HeroClass class3, int leader1, int leader2, int leader3)
    {
        string eventName = "LoseFight";
        AnalyticsResult result = Analytics.CustomEvent(
            eventName,
            new Dictionary<string, object>
            {
                { "enemyID1", enemyID1 },
                { "enemyID2", enemyID2 },
                { "enemyID3", enemyID3 },
                { "timeleftSec", timeleftSec },
                { "crownsCount", crownsCount },
                { "timePlayed", timePlayed },
                { "adventureID", adventureID },
                { "nodeDepth", nodeDepth },
                { "classes", class1 + "@" + class2 + "@" + class3 },
                { "leaders", leader1 + "@" + leader2 + "@" + leader3 },
            }
        );
        
        Log($"LoseFight {enemyID1},{enemyID2},{enemyID3} | HP Left {hpLeft1}, {hpLeft2}, {hpLeft3}");
        Log($"LoseFight TimeLeft {timeleftSec} | Crowns {crownsCount} | AdventureID {adventureID} | NodeDepth {nodeDepth}");
        Log($"LoseFight Class1 {class1} | Class2 {class2} | Class3 {class3} ");
    }
    #endregion

    #region EVENT
    /// <summary>
    /// A null event is reported with eventID -1; the choice index and text are sent as given.
    /// </summary>
    internal static void ChooseEvent(SimpleGameEvent simpleEvent, int choiceIndex, string choiceText)
    {
        int eventID = -1;

        if (simpleEvent != null)
        {
            eventID = simpleEvent.EventIndex;
        }
       Analytics.CustomEvent(
            "ChooseEvent",
            new Dictionary<string, object>
            {
                { "eventID", eventID },
                { "choiceIndex", choiceIndex},
                { "choiceText", choiceText}
            }
        );
       Log("ChooseEvent " + eventID);
    }
    #endregion

    #region ITEM
    /// <summary>
    /// BuyItem and ShowItem share the "itemID" parameter and differ only in event name.
    /// </summary>
    public static void BuyItem(int itemID)
    {
        Analytics.CustomEvent(
            "BuyItem",
            new Dictionary<string, object>
            {
                { "itemID", itemID },
            }
        );

        Log("BuyItem " + itemID);
    }

    public static void ShowItem(int itemID)
    {
        Analytics.CustomEvent(
            "ShowItem",
            new Dictionary<string, object>
            {
                { "itemID", itemID },
            }
        );

        Log("ShowItem " + itemID);
    }

    #endregion

    #region FOUNTAIN

    public static void ChooseFountain(string choiceName)
    {
        Analytics.CustomEvent(
            "ChooseFountain",
            new Dictionary<string, object>
            {
                { "choiceName", choiceName },
            }
        );
        
        Log("ChooseFountain " + choiceName);
    }
    #endregion

    #region LEADER

    /// <summary>
    /// BuyLeader sends just the pack id; BuyLeaderMoreInfo adds playtime, crowns and leader count.
    /// </summary>
    public static void BuyLeader(int packID)
    {
        Analytics.CustomEvent(
            "BuyLeader",
            new Dictionary<string, object>
            {
                { "packID", packID },
            }
        );
        
        Log("BuyLeader " + packID);
    }

    public static void BuyLeaderMoreInfo(int packID, int timePlayed, int crownsCount, int leaderCount)
    {
        AnalyticsResult result = Analytics.CustomEvent(
            "BuyLeaderMoreInfo",
            new Dictionary<string, object>
            {
                { "packID", packID },
                { "timePlayed", timePlayed },
                { "crownsCount", crownsCount},
                { "leaderCount", leaderCount}
            }
        );
        
        Log($"BuyLeaderMoreInfo ID {packID}, TimePlayed {timePlayed}, Crowns {crownsCount}, LeaderCount {leaderCount}");
    }
    
    #endregion
    
    #region RATE US

    /// <summary>
    /// RateYes and RateNo share the event name "Rate" and are told apart only by the "value"
    /// parameter, "yes" or "no".
    /// </summary>
    public static void RateYes()
    {
        Analytics.CustomEvent(
            "Rate",
            new Dictionary<string, object>
            {
                { "value", "yes" },
            }
        );
        
        Log("Rate yes");
    }
    
    public static void RateNo()
    {
        Analytics.CustomEvent(
            "Rate",
            new Dictionary<string, object>
            {
                { "value", "no" },
            }
        );
        
        Log("Rate no");
    }
    #endregion

    #region Utils
    /// <summary>
    /// Wraps one key/value pair as event data for the ad calls.
    /// </summary>
    private static Dictionary<string, object> SendParameters(string key, object value)
    {
        return new Dictionary<string, object>
        {
            { key, value }
        };
    }

    /// <summary>
    /// Returns the current adventure's LevelIndex, or the sentinel -1 when AdventureManager has no
    /// current adventure.
    /// </summary>
    private static int GetAdventureIndex()
    {
        int levelIndex = -1;

        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            levelIndex = AdventureManager.Instance.CurrentAdventure.LevelIndex;
        }

        return levelIndex;
    }

    private static void Log(string text)
    {
    }
    #endregion
}
