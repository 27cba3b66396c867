using System;
using UnityEngine;
using Object = UnityEngine.Object;
using SA.IOSNative.UserNotifications;
using SA.Common.Models;

class LocalNotification
{
	private const string FullClassName = "com.pelnerix.android.plugin.LocalNotification";
	private const string MainActivityClassName = "com.pelnerix.kingcrusher.UnityPlayerActivity";
	private const string AndroidSmallIcon = "ic_stat_88";
	private const string AndroidBigIcon = "app_icon";
	
	// BG_FF30D3DE
	private static readonly Color32 AndroidBgColor = new Color32(0x30, 0xD3, 0xDE, 0xFF);
	private static readonly Color32 AndroidLightColor = new Color32(0x80, 0x00, 0xFF, 0xFF);
	
	private static NotificationRequest notification;

	/// <summary>
	///     Sends the notification with a delay of X seconds
	/// </summary>
	/// <param name="id">The Platform Specific ID of the notificaiton</param>
	/// <param name="delay">Number of seconds that need to pass.</param>
	/// <param name="title">Title of the notification.</param>
	/// <param name="message">Message of the notification.</param>
	public static void SendNotification(int id, TimeSpan delay, string title, string message)
	{
		// Fractional seconds are truncated: 90.9 s becomes 90.
		SendNotification(id, (int) delay.TotalSeconds, title, message);
	}

	public static void SendNotification(int id, long delay, string title, string message, bool sound = true, bool vibrate = true, bool lights = true)
	{
		Debug.Log("Try Send Notif");
		
		// Cancelling the same id first makes a reschedule replace the pending notification instead
		// of adding a second one.
		CancelNotification(id);
		// These use the flags snapshotted by NotificationManager rather than PlayerPrefs, so this
		// overload can run off the main thread.
		vibrate &= NotificationManager.PushVibrationEnable;
		sound &= NotificationManager.PushSoundEnable;

		// cast the values to <int> to match the (int) type of the java method
		var plugin = new AndroidJavaClass(FullClassName);
		// The Java method takes arguments by position, so their order and types must match it. The
		// delay is sent in milliseconds, and message fills two slots.
		plugin.CallStatic("SetNotification", new object[] { id,
															delay*1000,
															title, 
															message,
															message,
															sound ? 1 : 0,
															vibrate ? 1 : 0, 
															lights ? 1 : 0, 
															AndroidBigIcon, 
															AndroidSmallIcon, 
															AndroidBgColor.a<<24|AndroidBgColor.r << 16 | AndroidBgColor.g << 8| AndroidBgColor.b,
															AndroidLightColor.a<<24|AndroidLightColor.r << 16 | AndroidLightColor.g << 8| AndroidLightColor.b, 
															MainActivityClassName});
	}

	public static void SendNotification(int id, TimeSpan delay, string message) {
		if (!NotificationManager.NotificationEnabled) {
			return;
		}
		DateTime sendDate = DateTime.Now + delay;
	}

	static void SendAsyncNotification(object state) {
		NotificationRequest req = notification;
		
		NotificationCenter.AddNotificationRequest(req, (r) => {  
			if (!r.IsSucceeded) {  
				Debug.LogError("Can't push Notification : " + r.Error.Message);  
			}  
		});
	}

	/// <summary>
	///     Sends the repeating notification with a delay of X seconds with repeats within a timespan
	/// </summary>
	/// <param name="id">The Platform Specific ID of the notificaiton</param>
	/// <param name="delay">Amount of seconds that need to pass.</param>
	/// <param name="timeout">Timespan for showing the notification.</param>
	/// <param name="title">Title of the notification.</param>
	/// <param name="message">Message of the notification.</param>
	public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, bool sound = true, bool vibrate = true, bool lights = true) {
		if (!NotificationManager.NotificationEnabled) {
			return;
		}
		// Unlike SendNotification, this reads PlayerPrefs directly and so must be called on the
		// main thread.
		vibrate &= NotificationManager.VibrationEnabled;
		sound &= NotificationManager.SoundEnabled;
		var plugin = new AndroidJavaClass(FullClassName);
		plugin.CallStatic("SetRepeatingNotification", new object[] { id,
															delay*1000,
															title, 
															message,
															message,
															timeout*1000,
															sound ? 1 : 0, 
															vibrate ? 1 : 0, 
															lights ? 1 : 0, 
															AndroidBigIcon, 
															AndroidSmallIcon, 
															AndroidBgColor.a << 24 | AndroidBgColor.r << 16 | AndroidBgColor.g << 8 | AndroidBgColor.b,
															AndroidLightColor.a << 24 | AndroidLightColor.r << 16 | AndroidLightColor.g << 8 | AndroidLightColor.b, 
															MainActivityClassName});
	}

	/// <summary>
	///     Cancels the notification with the specified id
	/// </summary>
	/// <param name="id">The Platform Specific ID of the notificaiton</param>
	public static void CancelNotification(int id) {
		var plugin = new AndroidJavaClass(FullClassName);
		plugin.CallStatic("CancelNotification", new object[] { id});
	}

	/// <summary>
	///     Deletes all notifications.
	/// </summary>
	public static void DeleteAllNotifications() {
		var plugin = new AndroidJavaClass(FullClassName);
		plugin.CallStatic("CancelAll");
	}
}
