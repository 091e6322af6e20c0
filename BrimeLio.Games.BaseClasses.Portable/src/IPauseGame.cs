namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Lets shared code pause the game without knowing the concrete game class.
    /// </summary>
    public interface IPauseGame
    {
        /// <summary>
        /// Pauses the game.  Directly sets the Game State Enumeration to "Paused".  Should trigger
        /// "Pausing" the music and sound effects.
        /// </summary>
        void PauseGame();
    }
}
