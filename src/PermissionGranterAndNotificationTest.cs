/*
 * Test MonoBehaviour whose UI buttons request the record-audio permission, schedule notifications
 * and cancel them, writing each outcome to StatusText.
 */
using UnityEngine;
using UnityEngine.UI;

public class PermissionGranterAndNotificationTest : MonoBehaviour {
  public Text StatusText;

  void Start () {
    // Switches everything on; CalculateAndPushNotifications later sets PushAllowed again from
    // NotificationEnabled.
    NotificationManager.PushAllowed = true;
    NotificationManager.NotificationEnabled = true;
    NotificationManager.SoundEnabled = true;
    NotificationManager.VibrationEnabled = true;
  }

  /// <summary>
  /// OnYes is passed by method name, and the Android plugin calls it back on this GameObject's
  /// name.
  /// </summary>
  public void GrantAudioPermission () {
    PermissionGranter.GrantPermission(gameObject,
                                      OnYes,
                                      PermissionGranter.RecordAudio,
                                      "We need Audio",
                                      " Please accept, we don't want to spy your conversations or ... other things !");
  }

  public void PushNotif () {
    NotificationManager.CalculateAndPushNotifications();
    StatusText.text = "Notif Pushed";
  }

  public void CancelNotif () {
    StatusText.text = "Cancel notif ";
    NotificationManager.CancelNotifications();
  }

  private void OnYes (string obj) {
    StatusText.text = "Permission granted !\n" + obj;
  }
}
