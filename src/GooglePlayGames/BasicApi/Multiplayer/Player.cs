namespace GooglePlayGames.BasicApi.Multiplayer {
    /// <summary>
    /// A player in a multiplayer match.
    /// </summary>
    public class Player : PlayGamesUserProfile {

        /// <summary>
        /// Internal, so players can be created only within this assembly.
        /// </summary>
        internal Player(string displayName, string playerId, string avatarUrl)
            : base(displayName, playerId, avatarUrl) {
        }
    }
}
