using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// Represents an animation that is drawn on behalf of a sprite.
    /// </summary>
    public interface ISpriteAnimation : IAnimation
    {
        /// <summary>
        /// Draws the animation at the specified location.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="locationOffset">The location offset.</param>
        void Draw(SpriteBatch spriteBatch, Point locationOffset);

        /// <summary>
        /// Draws the animation at the specified location.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="locationOffset">The location offset.</param>
        void Draw(SpriteBatch spriteBatch, Vector2 locationOffset);

        /// <summary>
        /// Updates the animation for the current frame.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        void Update(GameTime gameTime);

        /// <summary>
        /// Gets the main sprite animation.
        /// </summary>
        ISpriteAnimation MainSpriteAnimation { get; }

        /// <summary>
        /// Gets or sets the sprite that owns this animation.
        /// </summary>
        SpriteBase Parent { get; set; }

        /// <summary>
        /// Gets or sets the way the animation is positioned when drawn.
        /// </summary>
        SpriteAnimationOriginTypeEnum OriginType { get; set; }
    }

    /// <summary>
    /// Defines the way an animation should be drawn.
    /// </summary>
    public enum SpriteAnimationOriginTypeEnum
    {
        /// <summary>
        /// Keeps the absolute position on the screen relative to the origin of the parent sprite (but
        /// does not move with the parent sprite) 
        /// </summary>
        Parent,

        /// <summary>
        /// Keeps the position relative to the centre of the current animation
        /// </summary>
        SelfCenter,

        /// <summary>
        /// Keeps the absolute drawing position effectively at the centre of the main animation.
        /// </summary>
        ParentCenter
    }
}
