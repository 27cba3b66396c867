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
	}
}
