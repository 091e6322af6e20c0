using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents an instance in which a Sprite's adjusted position is modified immediately
    /// before the objects are drawn to the screen during the Draw process.  Can be used to 
    /// modify the visible position of the sprite to create interesting effects which don't
    /// require adherence to the PhysicalBody property (such as colliding with other shapes).
    /// </summary>
    /// <remarks>
    /// Typical uses include hiding the position if it is above the top of the screen to animate it
    /// out-of-view, and other weird and wonderful effects, such as asteroids-style screen
    /// wrapping.
    /// </remarks>
    public interface ISpritePositionModifier
    {
        /// <summary>
        /// Modifies, if at all, the final position of the base sprite after the frame is updated.
        /// </summary>
        /// <param name="sprite">The sprite object for which we are modifying the position.</param>
        /// <param name="gameTime">The game time.</param>
        /// <param name="currentPosition">The sprite's current position (before modification).</param>
        /// <param name="viewPort">The current viewport that the position can bound within.</param>
        Vector2 ModifyFinalSpritePosition(SpriteBase sprite, GameTime gameTime, Vector2 currentPosition,
            Rectangle viewPort);
    }
}
