// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesUserProfile,
// GooglePlayGames.BasicApi.ResponseStatus): the parts that the plugin's own files in src/GooglePlayGames
// build on. No games service is reached.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesUserProfile : IUserProfile
	{
		/// <summary>Protected, so that subclasses in the game's assembly (BasicApi.Multiplayer.Player) can call it. The avatar is not kept.</summary>
		protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName;
			id = playerId;
		}

		public string userName { get; }
		public string id { get; }
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>Result status of a games service call: positive values are successes.</summary>
	public enum ResponseStatus
	{
	}
}
