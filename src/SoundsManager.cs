/*
 * Wraps FMOD Studio playback for one-shot sounds, a single current music track and bus volumes.
 * PlaySound creates, starts and releases a new instance on each call. PlayMusic keeps one music
 * instance in shared static fields and swaps it only when the event name changes, saving the
 * outgoing track's timeline position into MusicListManager's resume table and optionally restoring
 * the incoming track from it. On request it registers a STOPPED callback that brings the previous
 * track back at its saved position. CanChangeMusic gates PlayMusic, and the callback sets it back
 * to true.
 */
using System;
using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;

public static class SoundsManager
{//############################################################################################################

	/// <summary>
	/// When false, PlaySound and PlayMusic return without creating anything.
	/// </summary>
	static bool Enabled = true;
	static bool DebugStopMusic = false;
	public static bool CanChangeMusic = true;

	static EventInstance s_music;
	static string s_currentMusicEventName;
	/// <summary>
	/// Position of the track displaced by the last switch, or 0 if no valid instance was playing;
	/// the restore callback resumes from it.
	/// </summary>
	static int s_previousMusicTimeline;
	static string s_previousMusicEventName;

	/// <summary>
	/// Non-null while a restore callback is pending, holding the name of the track to bring back.
	/// </summary>
	static string s_callbackMusicEventName = null;
	 

	// STATIC ##################################################################################
	//---------------------------------------------------------------------
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="eventName">The name of the sound event.</param>
	/// <param name="parameterName">The name of the event parameter to set.</param>
	/// <param name="parameterValue">The value of the event parameter.</param>
	public static EventInstance PlaySound(string eventName, string parameterName = null, float? parameterValue = null)
	{
        // This default instance is returned when sounds are disabled, the name is empty or the
        // event is not found, so it is not valid in those cases.
        EventInstance t_fmodEvent = new EventInstance();
		if (!Enabled)
		{
			return t_fmodEvent;
		}
		if (eventName == String.Empty)
		{
			return t_fmodEvent;
		}
		try
		{
            t_fmodEvent = RuntimeManager.CreateInstance(eventName);
            if (parameterName != null && parameterValue != null)
            {
                t_fmodEvent.setParameterValue(parameterName,parameterValue.Value);
            }
            t_fmodEvent.start();
            // Releasing right after start lets FMOD free the instance once it finishes playing.
            t_fmodEvent.release();
		}
		catch (FMODUnity.EventNotFoundException p_exception)
		{
			// A missing "FMODInitialize" event is ignored silently; every other missing event is
			// logged.
			if (eventName != "FMODInitialize")
			{
				UnityEngine.Debug.LogError(p_exception.ToString());
			}
		}
		return t_fmodEvent;
	}
	
    public static void PlayMusic(string eventName, bool isNotRestartingOnSucessiveCalls = false, bool forceRestart = false, bool callBackPreviousOnEnd = false)
    {
   
        if (!Enabled || DebugStopMusic)
        {
            return;
        }
        if (eventName == String.Empty)
        {
            return;
        }

        if(!CanChangeMusic)
        {
            return;
        }

        Dictionary<string,int> musicToContinueList = MusicListManager.Instance.MusicToContinueList;

        // Detaches the pending restore callback before this instance is stopped below, so that
        // stopping it does not trigger a restore.
        if(s_callbackMusicEventName != null && s_music.isValid() && eventName != s_currentMusicEventName)
            s_music.setCallback(null, EVENT_CALLBACK_TYPE.ALL);
        

        // Asking for the track already playing does nothing, so repeated calls never restart it.
        if (eventName != s_currentMusicEventName)
        {
         
            if (s_music.isValid())
            {
                s_music.getTimelinePosition(out s_previousMusicTimeline);
                
               
                // Positions are saved only for tracks that already have an entry in the resume
                // table.
                if(musicToContinueList.ContainsKey(s_currentMusicEventName))
                {
                    musicToContinueList[s_currentMusicEventName] =  s_previousMusicTimeline;
                }
                s_music.stop(STOP_MODE.ALLOWFADEOUT);
            
            }else
            {
                s_previousMusicTimeline = 0;
            }

            s_music = RuntimeManager.CreateInstance(eventName);
            
            // For example, if track A has the table entry A→30000 (FMOD timeline milliseconds),
            // PlayMusic("A", true) starts it at 30000. A first-time name is added to the table at
            // 0.
            if (isNotRestartingOnSucessiveCalls)
            {
                if(musicToContinueList.ContainsKey(eventName))
                {
                    s_music.setTimelinePosition(musicToContinueList[eventName]);
                }else
                {
                    s_music.setTimelinePosition(0);
                    musicToContinueList.Add(eventName, 0);
                }
               
            }
            // Runs after the resume step, so it overrides any saved position and also resets the
            // stored entry to 0.
            if(forceRestart){
                s_music.setTimelinePosition(0);
                if(musicToContinueList.ContainsKey(eventName))
                {
                    musicToContinueList[eventName] = 0;
                }
            }


            s_previousMusicEventName = s_currentMusicEventName;
            s_currentMusicEventName = eventName;

            s_music.start();

            if (callBackPreviousOnEnd && s_music.isValid())
            {
                if(s_callbackMusicEventName != null)
                {
                    UnityEngine.Debug.LogError("Warning, Sound Callback Set while last callback hasn't fired yet");
                }
                // The track that was playing before this call is the one restored when this
                // instance stops.
                s_callbackMusicEventName = s_previousMusicEventName;
                s_music.setCallback(CallBackRestartPreviousMusic, EVENT_CALLBACK_TYPE.STOPPED); 
               
            }

        }
    }

    /// <summary>
    /// The method is handed to native FMOD as a callback, and AOT platforms require this attribute.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(FMOD.Studio.EVENT_CALLBACK))]
    public static FMOD.RESULT CallBackRestartPreviousMusic(FMOD.Studio.EVENT_CALLBACK_TYPE type, FMOD.Studio.EventInstance instance,IntPtr parameterPtr )
    { 
        CanChangeMusic =true;
        // The restore goes ahead only if no later switch has changed the previous-track name since
        // the callback was set.
        if (s_callbackMusicEventName == s_previousMusicEventName)
        {
            EventInstance backupMusic = RuntimeManager.CreateInstance(s_previousMusicEventName);
            if (s_music.isValid())
            {
                s_music.stop(STOP_MODE.ALLOWFADEOUT);
            }

            if (backupMusic.isValid())
            {
                s_music = backupMusic;
                s_music.setTimelinePosition(s_previousMusicTimeline);
                s_music.start();
                s_currentMusicEventName = s_previousMusicEventName;
            }
            
            s_callbackMusicEventName = null;
        }
        return FMOD.RESULT.OK;
    }

    /// <summary>
    /// The new volume is stored on the player only when the bus exists.
    /// </summary>
    public static void ChangeVolumeMusique(float newVolume)
    {
        if (ChangeVolumeBus(newVolume,"MUSIC")){
            PlayerGameplay.Instance.MusicVolume = newVolume;
        }
    }

    public static void ChangeVolumeSounds(float newVolume)
    {
        if (ChangeVolumeBus(newVolume,"SFX")){
            PlayerGameplay.Instance.SoundVolume = newVolume;
        }
    }
    
    private static bool ChangeVolumeBus(float newVolume, string busName)
    {
        // Bus paths are "bus:/" followed by the name, as in "bus:/MUSIC".
        var e = RuntimeManager.GetBus("bus:/"+busName);
        if (e.isValid())
        {
            e.setVolume(newVolume);
            return true;
        }
        return false;
    }



    //############################################################################################################
}
