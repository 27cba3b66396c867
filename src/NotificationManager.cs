/*
 * Stores the notification, sound and vibration switches in PlayerPrefs and schedules two local
 * notifications, a daily reward and a daily challenge, through LocalNotification. Both entry
 * points copy the switches and the stored id count into static fields before a scheduling pass
 * runs, either inline or on a thread-pool thread, so the pass reads plain fields instead of
 * PlayerPrefs. The pass cancels the old ids, hands out new ids from 0, and then passes SetCurentId
 * to MainThread.Call, which saves the new count and releases the _alreadyNotifying guard.
 */
using System;
using System.Threading;
using UnityEngine;

public class NotificationManager {
  public static bool PushSoundEnable;  
  
  /// <summary>
  /// Sound enable
  /// </summary>
  public static bool SoundEnabled {
    // A missing key counts as enabled; once stored, only the value 1 means on.
    get => !PlayerPrefs.HasKey("sound.enabled") || PlayerPrefs.GetInt("sound.enabled") == 1;
    set => PlayerPrefs.SetInt("sound.enabled", value ? 1 : 0);
  }

  
  /// <summary>
  /// Notification enable
  /// </summary>
  public static bool NotificationEnabled {
    get => !PlayerPrefs.HasKey("notification.enabled") || PlayerPrefs.GetInt("notification.enabled") == 1;
    set => PlayerPrefs.SetInt("notification.enabled", value ? 1 : 0);
  }

  public static bool PushAllowed;
  
  /// <summary>
  /// Vibration enable
  /// </summary>
  public static bool VibrationEnabled
  {
    get => !PlayerPrefs.HasKey("vibration.enabled") || PlayerPrefs.GetInt("vibration.enabled") == 1;
    set => PlayerPrefs.SetInt("vibration.enabled", value ? 1 : 0);
  }

  public static bool PushVibrationEnable;

  /// <summary>
  /// Number of ids handed out by the last pass, or 0 when nothing is stored.
  /// </summary>
  private static int CurrentId {
    get => PlayerPrefs.HasKey("notification.last.id") ? PlayerPrefs.GetInt("notification.last.id") : 0;
    set => PlayerPrefs.SetInt("notification.last.id", value);
  }
  private static int _currentIdTmp;
  /// <summary>
  /// Set when a pass starts and cleared only in SetCurentId, so a second request arriving before
  /// then returns at once.
  /// </summary>
  private static bool _alreadyNotifying; 
  
  public static void CalculateAndPushNotifications() {
    _maxId = CurrentId;
    PushAllowed = NotificationEnabled;
    PushSoundEnable = SoundEnabled;
    PushVibrationEnable = VibrationEnabled;
    CalculateAndPushNotifOnThread(null);
  }

  public static void SetCurentId() {
    CurrentId = _currentIdTmp;
    _alreadyNotifying = false;
  }

  public static void CancelNotifications() {
    LocalNotification.DeleteAllNotifications();
    _maxId = CurrentId;
    CurrentId = 0;
  }

  public static void CalculateAndPushNotificationsThread() {
    _maxId = CurrentId;
    PushAllowed = NotificationEnabled;
    PushSoundEnable = SoundEnabled;
    PushVibrationEnable = VibrationEnabled;
    ThreadPool.QueueUserWorkItem(CalculateAndPushNotifOnThread);
  }
  private static void CalculateAndPushNotifOnThread(object state) {
    if (_alreadyNotifying) {
      return;
    }
    _alreadyNotifying = true;
    CancelNotificationsThread();
    // Ids restart at 0: the reward gets id 0 and the challenge gets id 1, which leaves 2 to be
    // saved as CurrentId.
    _currentIdTmp = 0;
    if (PushAllowed) {
      DailyReward(
        (long)(DailyRewardManager.Instance.TargetDate - DateTime.Now).TotalSeconds
      );

      // Today's midnight minus 7 hours plus one day is 17:00 today; at 10:00 the delay is 25200
      // seconds.
      DailyChallenge(
        (long)(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddHours(-7).AddDays(1) - DateTime.Now).TotalSeconds
      );

    }
    MainThread.Call(SetCurentId);
    
  }

  
  private static int _maxId;

  /// <summary>
  /// The bound is inclusive, so a stored count of 2 cancels ids 0, 1 and 2.
  /// </summary>
  private static void CancelNotificationsThread() {
    for (int i = 0; i <= _maxId; i++)
      LocalNotification.CancelNotification(i);
  }

  /// <summary>
  /// Each call post-increments _currentIdTmp, so ids follow call order. Sound, vibration and lights
  /// default to true, and LocalNotification then ANDs sound and vibration with the Push snapshots.
  /// </summary>
  public static Action<long> DailyReward = t => LocalNotification.SendNotification(_currentIdTmp++, t, TranslationBase.Instance.GetTranslationFor("DAILY_REWARD_NOTIF"), TranslationBase.Instance.GetTranslationFor("DAILY_REWARD_NOTIF_CONTENT"));
  public static Action<long> DailyChallenge = t => LocalNotification.SendNotification(_currentIdTmp++, t, TranslationBase.Instance.GetTranslationFor("DAILY_CHALLENGE_NOTIF"), TranslationBase.Instance.GetTranslationFor("DAILY_CHALLENGE_NOTIF_CONTENT"));

  
}
