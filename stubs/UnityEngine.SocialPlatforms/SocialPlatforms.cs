// Stand-in for the Unity engine (UnityEngine.SocialPlatforms: ISocialPlatform, ILocalUser, IUserProfile,
// IAchievement), the interfaces behind UnityEngine.Social.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool, string> callback);
		bool authenticated { get; }
		bool underage { get; }
	}

	/// <summary>
	/// Unity's also has setters for id and percentCompleted, plus hidden, lastReportedDate and
	/// ReportProgress.
	/// </summary>
	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
