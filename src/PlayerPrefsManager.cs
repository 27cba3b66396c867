using System;
using UnityEngine;

namespace Com.Pelnerix.Stores
{
	public static class PlayerPrefsManager
	{
		private const string LoadTimeTimestampKey = "LoadTimeTimestamp";

		/// <summary>
		/// The stored load time, in Unix seconds; 0 when none was ever stored, as on a first start.
		/// </summary>
		public static int GetLoadTimeTimestamp()
		{
			return PlayerPrefs.GetInt(LoadTimeTimestampKey, 0);
		}

		/// <summary>
		/// Stores now as the load time, once the save is loaded, so later starts are not first starts.
		/// </summary>
		public static void SetLoadTimeTimestamp()
		{
			PlayerPrefs.SetInt(LoadTimeTimestampKey, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			PlayerPrefs.Save();
		}
	}
}
