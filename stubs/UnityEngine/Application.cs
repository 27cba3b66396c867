// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform, SystemLanguage): facts about the
// running app (an Android phone in this machine's language), its data folder, the log event, and Quit.
using System;
using System.Globalization;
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

		/// <summary>The app's version string.</summary>
		public static string version => "1.0.4";

		/// <summary>The device's language: this machine's UI culture (which follows LANG), English where no member
		/// matches.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				switch (culture.TwoLetterISOLanguageName)
				{
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "pt": return SystemLanguage.Portuguese;
					case "es": return SystemLanguage.Spanish;
					case "zh":
						return culture.Name.Contains("Hant") || culture.Name is "zh-TW" or "zh-HK" or "zh-MO"
							? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
					default: return SystemLanguage.English;
				}
			}
		}

		public static RuntimePlatform platform => RuntimePlatform.Android;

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
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Portuguese = 28,
		Spanish = 34,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}
}
