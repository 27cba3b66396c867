// Stand-in for Stan's Assets IOS Native (SA.IOSNative.UserNotifications.NotificationCenter,
// NotificationRequest): iOS local notifications. Nothing is shown: each request is kept and logged, and
// the callback reports success.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

namespace SA.IOSNative.UserNotifications
{
	public class NotificationRequest
	{
	}

	public static class NotificationCenter
	{
		private static readonly List<NotificationRequest> s_requests = new List<NotificationRequest>();

		public static void AddNotificationRequest(NotificationRequest request, Action<Result> callback)
		{
			s_requests.Add(request);
			Debug.Log("NotificationCenter: notification request added (" + s_requests.Count + " kept)");
			callback?.Invoke(new Result());
		}
	}
}
