namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// Represents the 'state' that the physical platform user is in
    /// </summary>
    public enum PlatformerSpriteState
    {
        /// <summary>
        /// Idle
        /// </summary>
        Standing,

        /// <summary>
        /// Running across the game field
        /// </summary>
        Running,

        /// <summary>
        /// Jumping off a platform or chest
        /// </summary>
        Jumping
    }
}
