// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value settings kept in memory, read from and
// written to a JSON file under Application.persistentDataPath (written on Save and when the app quits).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.json";

		/// <summary>The file's layout: one map per value type.</summary>
		private sealed class Stored
		{
			public Dictionary<string, int> Ints = new Dictionary<string, int>();
			public Dictionary<string, string> Strings = new Dictionary<string, string>();
		}

		private static Dictionary<string, object> s_values;

		/// <summary>The values, read from the file the first time they are needed.</summary>
		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					string path = FilePath;
					if (File.Exists(path))
					{
						Stored stored = JsonConvert.DeserializeObject<Stored>(File.ReadAllText(path));
						foreach (KeyValuePair<string, int> pair in stored.Ints)
						{
							s_values[pair.Key] = pair.Value;
						}
						foreach (KeyValuePair<string, string> pair in stored.Strings)
						{
							s_values[pair.Key] = pair.Value;
						}
					}
				}
				return s_values;
			}
		}

		private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteKey(string key) => Values.Remove(key);

		public static void DeleteAll() => Values.Clear();

		public static int GetInt(string key) => GetInt(key, 0);

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;

		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;

		public static void SetInt(string key, int value) => Values[key] = value;

		public static void SetString(string key, string value) => Values[key] = value;

		/// <summary>Writes every value to the file.</summary>
		public static void Save()
		{
			Stored stored = new Stored();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				switch (pair.Value)
				{
					case int i:
						stored.Ints[pair.Key] = i;
						break;
					case string s:
						stored.Strings[pair.Key] = s;
						break;
				}
			}
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored, Formatting.Indented));
		}

		/// <summary>Empties the values in memory without reading or touching the file (engine reset).</summary>
		internal static void ClearInMemory()
		{
			s_values = new Dictionary<string, object>();
		}
	}
}
