namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the social game network a player can sign into.
    /// </summary>
    public enum GameNetworkType
    {
        /// <summary>
        /// None means the player is not signed into any network.
        /// </summary>
        None,
        GooglePlayGames,
        AppleGameCenter,
        Facebook
    }
}
