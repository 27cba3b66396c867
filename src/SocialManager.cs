/*
 * Persistent singleton that wraps Unity's Social API with the Google Play Games plugin. It signs
 * in at startup unless PlayerPrefs turns that off, caches the player's achievements after sign-in,
 * and reports scores and achievement progress only while authenticated. CloudSaveFinished is a
 * coroutine that waits, with a timeout, for the sign-in attempt to end and records in
 * s_useCloudSave whether cloud saving goes ahead. Save data that is pushed or restored is handed
 * to SaveManager.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using com.pelnerix.dts;

public class SocialManager : MonoBehaviour {


    #region const
    public static bool s_useCloudSave = true;

    /// <summary>
    /// Seconds of real time that CloudSaveFinished waits for sign-in to end.
    /// </summary>
    public const float m_requestSaveTimeOut = 8.0f; // 8s max wait for load google Save

    /// <summary>
    /// PlayerPrefs key; a stored value of 0, which is the default, lets Start sign in
    /// automatically.
    /// </summary>
    public const string AUTO_SOCIAL_LOGIN_DISABLED = "SocialEnable";
    #endregion

    #region variable
    public static SocialManager Instance;
  
    [HideInInspector]
    public float m_timeStartRequestSave;
    /// <summary>
    /// Filled by OnAuthentication and keyed by achievement ID; it stays empty until sign-in
    /// succeeds and the load returns.
    /// </summary>
    private readonly Dictionary<string, IAchievement> _achievements = new Dictionary<string, IAchievement>();

    public bool IsAuthenticated { get { return Social.localUser.authenticated; } }
    public bool RestoreDataFinished = false;
    private bool m_authenticationFinished = false;
    #endregion

    #region core behaviour
    private void Awake() {
        // A copy created by a later scene load is destroyed, so the first instance stays the one
        // held in Instance.
        if (Instance) {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    private void Start() {
        Debug.Log(Social.Active);
        if (PlayerPrefs.GetInt(AUTO_SOCIAL_LOGIN_DISABLED,0)==0) {
             Authenticate();
        }
      
    }
  

    public void Authenticate() {
        Debug.Log("TRY AUTENT: " + Social.localUser.userName + " : " + Social.localUser.id);
        Social.localUser.Authenticate(OnAuthentication);
    }
    void OnAuthentication(bool success, string error) {
        Debug.Log($"Username: {Social.localUser.userName}\nUser ID: {Social.localUser.id}\nIsUnderage: {Social.localUser.underage}");
        Debug.Log("AUTENT OnAuthentication");
        // Set even when sign-in fails, because CloudSaveFinished only waits for the attempt to
        // end, not for it to succeed.
        m_authenticationFinished = true;
        if (success) {
            Debug.Log("AUTENT SUCCES");
            Social.LoadAchievements(achievements => {
                // Add throws if two loaded achievements share an ID.
                _achievements.Clear();
                if (achievements.Length > 0) {
                    foreach (var entry in achievements)
                        _achievements.Add(entry.id, entry);
                }
            });
        } else {
            Debug.Log(error);
        }
        PlayerPrefs.Save();
    }
    #endregion
    #region social general function
    public void ShowLeaderboard(int leaderboardId = -1) {
        Debug.Log("SHOW LEADERBOARD");
        if (Social.localUser.authenticated) {
            Debug.Log("AUTENT");
            // Only the default -1 opens the leaderboard UI; any other ID does nothing.
            if (leaderboardId == -1) {
                Debug.Log("Show LeaderbordUI");
                Social.ShowLeaderboardUI();
            }
        }
    }

    public void ShowLeaderboard(string id) {
        Debug.Log("SHOW LEADERBOARD");
    }

    public void ShowAchievements() {
        if (Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
            // When signed out, this asks for sign-in instead of showing the UI, and the UI is not
            // opened after sign-in succeeds.
            Authenticate();
        }
    }

    public void ReportLeaderboard(string leaderboardID, long score) {
        if (Social.localUser.authenticated) {
            if (!string.IsNullOrEmpty(leaderboardID)) {
                Social.ReportScore(score, leaderboardID, success => {
                });
            }
        }
    }

    public void ReportAchievement(string achievementId, double progress) {
        Debug.Log("report Ach: " + achievementId);
        if (Social.localUser.authenticated) {
            Social.ReportProgress(achievementId, progress, success => {
                Debug.Log("reported Ach: " + achievementId);
            });
        }
    }
  

    public void ReportIncrementAchievement(string achievementId, int steps) {
    }

    public float GetAchievementProgress(string achievementId) {
        _achievements.TryGetValue(achievementId, out IAchievement achievement);
        // Unknown IDs, including every ID before achievements have loaded, count as 100 percent.
        return achievement == null ? 100.0f : (float)achievement.percentCompleted;
    }

    public bool IsAchievementCompleted(string achievementId) {
        _achievements.TryGetValue(achievementId, out IAchievement achievement);
        // In the same way, a missing achievement counts as completed.
        return achievement == null || achievement.completed;
    }

    #endregion
    #region CloudSave functions
    public void SaveDataToCloud(byte[] savedata) {

        Debug.Log("Start push to cloud");


        if (!Social.localUser.authenticated) {
            return;
        }

        // Logs the bytes as ASCII text, then parses them through SaveManager to log the crown
        // count.
        Debug.Log("cloud PlayGamesPlatform.Instance.SavedGame: "+Encoding.ASCII.GetString(savedata));

        GlobalSave save = SaveManager.Instance.LoadMemorySave(savedata);
        Debug.Log("cloud PlayGamesPlatform.Instance.SavedGame: " + save.Crowns);

    }

    public void RestoreDataFromCloud() {

    }
    private void RestoreSaveFromData(byte[] saveDataAsString) {

        Debug.Log("RestoreSaveFromData() - "+ saveDataAsString+", " + Social.localUser.authenticated);
        // Null or empty data, or a signed-out user, leaves the local save untouched; otherwise
        // SaveManager merges the cloud data.
        if (saveDataAsString == null || saveDataAsString.Length==0) return;
        Debug.Log("restore save: data valide");
        if (!Social.localUser.authenticated) {
            return;
        }
        Debug.Log("restore save: Autent OK");
        SaveManager.Instance.MergeCloudSave(saveDataAsString);
    }
    public IEnumerator CloudSaveFinished() {
        RestoreDataFinished = true;
        m_timeStartRequestSave = Time.realtimeSinceStartup;
        WaitForEndOfFrame eof = new WaitForEndOfFrame();
        s_useCloudSave = true;
        // Polls once per frame. If sign-in has not ended 8 real seconds after the start, cloud
        // saving is turned off and the coroutine stops with RestoreDataFinished still true.
        while (m_authenticationFinished == false) {
            if (Time.realtimeSinceStartup > m_timeStartRequestSave + m_requestSaveTimeOut) {
                RestoreDataFinished = true;
                Debug.LogError("Cloud Save Cancel");
                s_useCloudSave = false;
                yield break;
            }
            yield return eof;
        }
        // RestoreDataFinished ends up false when sign-in finished in time.
        RestoreDataFinished = false;
        Debug.LogError("Cloud Save OK");
    }
    public void CancelLoadSave() {
        s_useCloudSave = false;
    }
    #endregion

}
