// Stand-in for the Unity engine (UnityEngine.SocialPlatforms.Local): the social platform of a device with
// no games account signed in. Sign-in answers false; achievements load empty; reporting progress or a
// score answers false; the achievement and leaderboard screens do not open.
using System;

namespace UnityEngine.SocialPlatforms
{
	internal sealed class Local : ISocialPlatform
	{
		private sealed class LocalUser : ILocalUser
		{
			public string userName => "Uninitialized";
			public string id => "0";
			public bool authenticated => false;
			public bool underage => false;

			public void Authenticate(Action<bool, string> callback)
			{
				callback(false, "No games account is signed in on this device.");
			}
		}

		public ILocalUser localUser { get; } = new LocalUser();

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(Array.Empty<IAchievement>());
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			callback(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}
}
