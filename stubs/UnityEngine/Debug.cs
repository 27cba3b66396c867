// Stand-in for the Unity engine (UnityEngine.Debug, UnityEngine.LogType): log messages go to standard
// output and to Application.logMessageReceived.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, message);

		public static void LogWarning(object message) => Write(LogType.Warning, message);

		public static void LogError(object message) => Write(LogType.Error, message);

		public static void LogException(Exception exception)
		{
			string condition = exception.GetType().Name + ": " + exception.Message;
			Console.WriteLine("Exception: " + exception);
			Application.RaiseLogMessage(condition, exception.StackTrace ?? "", LogType.Exception);
		}

		/// <summary>Pauses the editor; there is no editor here, so it is only logged.</summary>
		public static void Break() => Write(LogType.Log, "Debug.Break");

		private static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			string stackTrace = type == LogType.Error ? new StackTrace(2, true).ToString() : "";
			Application.RaiseLogMessage(text, stackTrace, type);
		}
	}
}
