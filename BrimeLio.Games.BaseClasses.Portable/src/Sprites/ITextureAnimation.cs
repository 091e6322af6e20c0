using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// Represents an animation that is composed entirely of one or more textures
    /// </summary>
    public interface ITextureAnimation : IAnimation
    {
        /// <summary>
        /// Draws this instance.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="destinationRectangle">The destinationRectangle.</param>
        /// <param name="color">The color.</param>
        /// <param name="rotationRadians">The rotation radians.</param>
        /// <param name="spriteEffects">The sprite effects.</param>
        void Draw(SpriteBatch spriteBatch, Rectangle destinationRectangle, Color color, float rotationRadians, SpriteEffects spriteEffects = SpriteEffects.None);
    }
}
