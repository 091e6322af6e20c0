namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the current state of the game.
    /// </summary>
    public enum GameStateEnum
    {
        /// <summary>
        /// Paused is set by IPauseGame.PauseGame.
        /// </summary>
        Opening,
        Paused,
        Running,
        Demo,
        Tutorial,
        Ending
    }
}
