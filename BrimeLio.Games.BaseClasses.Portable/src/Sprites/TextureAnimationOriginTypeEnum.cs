namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// Represents the topmost point at which an animation is drawn on the screen.
    /// Remember to take this into account when drawing, particularly text, which is
    /// drawn from the top *left* not from the centre.
    /// </summary>
    public enum TextureAnimationOriginTypeEnum
    {
        /// <summary>
        /// The canvas coordinate is the centre of the animation
        /// </summary>
        Centre,

        /// <summary>
        /// The canvas coordinate is the top left of the animation
        /// </summary>
        TopLeft
    }
}
