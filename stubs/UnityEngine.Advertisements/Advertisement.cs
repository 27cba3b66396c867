// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements.Advertisement, ShowOptions, ShowResult).
// No ad is fetched or shown: after Initialize every placement is ready, and a shown ad finishes at
// once with ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool s_initialized;

		static Advertisement()
		{
			EngineLoop.Resetting += () => s_initialized = false;
		}

		public static void Initialize(string gameId)
		{
			s_initialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return s_initialized;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement: ad shown for placement " + placementId);
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
