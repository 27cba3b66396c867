// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform, SystemLanguage): facts about the
// running app (an Android phone in English), its data folder, the log event, and Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static string s_persistentDataPath =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-standin");

		public static event LogCallback logMessageReceived;

		/// <summary>The folder for the app's files (created on first use). The start program may set it; by
		/// default it is under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		/// <summary>The app's version string (the start program may set it).</summary>
		public static string version { get; set; } = "1.0.4";

		public static SystemLanguage systemLanguage => SystemLanguage.English;

		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static bool isEditor => false;

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>OnApplicationQuit to the scripts, PlayerPrefs saved; then EngineLoop.HasQuit is true.</summary>
		public static void Quit() => EngineLoop.Quit();

		/// <summary>There is no browser here: the URL is logged.</summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

		internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}
}
