/*
 * Lazily created singleton holding FMOD Studio event paths for each music track, each field tagged
 * as an FMOD event reference, plus dictionaries keyed by string. The getter builds the instance on
 * first access and fills only MusicToContinueList. The two event-instance dictionaries are not
 * created here and stay null until they are assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicListManager
{
    #region Music
    [FMODUnity.EventRef]
    public string MusicMenu = "event:/MUSIC/MUS_KingCrusher_Menu_01";

    [FMODUnity.EventRef]
    public string MusicNewLeader = "event:/MUSIC/MUS_KingCrusher_NewLeader_01";

    [FMODUnity.EventRef]
    public string MusicBattle = "event:/MUSIC/MUS_KingCrusher_Battle_1_01";
    [FMODUnity.EventRef]
    public string MusicBattle2 = "event:/MUSIC/MUS_KingCrusher_Battle_2_01";
    [FMODUnity.EventRef]
    public string MusicBattleEnd = "event:/MUSIC/MUS_KingCrusher_BattleEnd_01";
    [FMODUnity.EventRef]
    public string MusicBossBattle = "event:/MUSIC/MUS_KingCrusher_BossFight_01";
    [FMODUnity.EventRef]
    public string MusicBonusStage = "event:/MUSIC/MUS_KingCrusher_BonusStage_01";
    [FMODUnity.EventRef]
    public string MusicFountain = "event:/MUSIC/MUS_KingCrusher_Fountain_01";
    [FMODUnity.EventRef]
    public string MusicMap = "event:/MUSIC/MUS_KingCrusher_Map_01";
    [FMODUnity.EventRef]
    public string MusicTavern = "event:/MUSIC/MUS_KingCrusher_Tavern_01";
    #endregion

    // Amount of time in second to continue a music from where it was
    public Dictionary<string, int> MusicToContinueList;
    /// <summary>
    /// Music and sound event instances, kept in separate maps and keyed by string.
    /// </summary>
    public Dictionary<string, FMOD.Studio.EventInstance> AudioAllMusicEventList;
    public Dictionary<string, FMOD.Studio.EventInstance> AudioAllSoundEventList;
    
    private static MusicListManager s_instance;
    /// <summary>
    /// Setting null drops the instance. The next get then builds a new one with an empty
    /// MusicToContinueList.
    /// </summary>
    public static MusicListManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new MusicListManager();
                s_instance.MusicToContinueList = new Dictionary<string, int>();
            }
            return s_instance;
        }
        set
        {
            s_instance = value;
        }
    }

    [FMODUnity.EventRef]
    public string MusicSleep = "event:/MUSIC/MUS_KingCrusher_Sleep_01";
}
