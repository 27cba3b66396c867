using UnityEngine;
using System;
using System.Collections.Generic;

public class PermissionGranter {
  public const string RecordAudio = "android.permission.RECORD_AUDIO";

  private static readonly HashSet<string> PermissionSet =
      new HashSet<string>() { RecordAudio };

  public static void GrantPermission (GameObject callbackGameObject, Action<string> callbackMethod, string permission, string title, string message) {
#if UNITY_ANDROID
    if (!PermissionSet.Contains(permission)) {
      throw new NotSupportedException(permission);
    }
    var plugin = new AndroidJavaClass("com.pelnerix.android.plugin.PermissionGranter");
    plugin.CallStatic("grantPermission", new object[] {
      title,
      message,
      callbackGameObject.name,
      callbackMethod.Method.Name,
      permission
    });
#endif
  }
}
