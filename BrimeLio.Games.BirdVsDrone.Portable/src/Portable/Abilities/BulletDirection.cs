namespace BrimeLio.Games.BirdVsDrone.Portable.Abilities
{
    /// <summary>
    /// Directions of bullet flow
    /// </summary>
    public enum BulletDirection
    {
        /// <summary>
        /// Bullets travel up screen
        /// </summary>
        Forward = 0,
        /// <summary>
        /// Bullets travel down screen
        /// </summary>
        Backward,
        /// <summary>
        /// Bullets travel to the left of the screen
        /// </summary>
        Left,
        /// <summary>
        /// Bullets travel to the right of the screen
        /// </summary>
        Right,
    }
}
