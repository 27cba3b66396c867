/*
 * Keeps a single instance alive across scene loads. A later copy destroys its own GameObject. On
 * pause or quit it has NotificationManager calculate and push notifications, and on resume it
 * cancels them.
 */
using UnityEngine;

public class ApplicationHandler : MonoBehaviour {

    #region
    public static ApplicationHandler Instance = null;
    #endregion
    #region
    void Awake() {
        if (Instance != null) {
            // The first instance set stays as Instance; any copy created later is removed at once.
            DestroyImmediate(gameObject, true);
        }
        else {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    #endregion

    void OnApplicationPause(bool pause) {
        if (pause) {
            OnPause();
        }
        else {
            OnUnPause();
        }
    }
    static void OnPause() {
        NotificationManager.CalculateAndPushNotifications();
    }
    void OnUnPause() {
        NotificationManager.CancelNotifications();
    }
    void OnApplicationQuit() {
        NotificationManager.CalculateAndPushNotifications();
    }
}
