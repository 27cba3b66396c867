// Stand-in for Stan's Assets IOS Native (SA.IOSNative.UserNotifications.NotificationCenter,
// NotificationRequest): iOS local notifications. Nothing is shown: each request is logged, and the callback
// reports success.
using System;
using SA.Common.Models;
using UnityEngine;

namespace SA.IOSNative.UserNotifications
{
	public class NotificationRequest
	{
	}

	public static class NotificationCenter
	{
		public static void AddNotificationRequest(NotificationRequest request, Action<Result> callback)
		{
			Debug.Log("NotificationCenter: notification request added");
			callback?.Invoke(new Result());
		}
	}
}
