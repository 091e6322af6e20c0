namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents an object that can potentially be updated once per game frame
    /// </summary>
    public interface IUpdateable
    {
        /// <summary>
        /// Updates the specified elapsed seconds.
        /// </summary>
        /// <param name="elapsedSeconds">The elapsed seconds.</param>
        void Update(double elapsedSeconds);
    }
}
